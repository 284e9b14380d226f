/*
 * A parent node with a settable expanded flag and a settable callback that receives the node
 * itself.
 */
using System;

namespace Nornetix.Core.Presentation.Common.TreeInterfaces
{
    public interface ITreeExpandableNode : IRootTreeNode
    {
        bool Expanded { get; set; }
        public Action<ITreeExpandableNode> OnExpandClick { get; set; }
    }
}
