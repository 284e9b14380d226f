/*
 * A tree node that also holds an IList of child nodes.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Common.TreeInterfaces
{
    public interface IRootTreeNode : ITreeNode
    {
        IList<ITreeNode> Items { get; }
    }
}
