/*
 * Orders NodePath values first by Level, then element by element along Path, returning the first
 * nonzero difference. For equal Level, the loop runs over x's Path length, so y's Path must be at
 * least as long.
 */
using System.Collections.Generic;

namespace Nornetix.CrossCutting.Data
{
    internal class NodePathComparer : IComparer<NodePath>
    {
        public int Compare(NodePath x, NodePath y)
        {
            int result = x.Level - y.Level;
            if (result != 0)
            {
                return result;
            }

            for (int i = 0, length = x.Path.Length; i < length; i++)
            {
                result = x.Path[i] - y.Path[i];
                if (result != 0)
                {
                    return result;
                }
            }

            return 0;
        }
    }
}
