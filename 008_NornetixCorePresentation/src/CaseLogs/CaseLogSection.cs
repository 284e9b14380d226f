/*
 * An expandable root tree node that holds a content object and its child nodes, with node type -2.
 * Setting Expanded to a new value raises change notification and then passes this section to
 * OnExpandClick.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Presentation.Common.TreeInterfaces;

namespace Nornetix.Core.Presentation.CaseLogs
{
    public class CaseLogSection : ObservableObject, ITreeExpandableNode, IRootTreeNode, ITreeNode
    {
        private bool _expanded;

        public CaseLogSection(ITreeNodeContent conferenceItemContent, IList<ITreeNode> items)
        {
            NodeContent = conferenceItemContent;
            NodeType = -2;
            Items = items;
        }

        public Action<ITreeExpandableNode> OnExpandClick { get; set; }

        public IList<ITreeNode> Items { get; }

        public ITreeNodeContent NodeContent { get; }

        public int NodeType { get; }

        public bool Expanded
        {
            get => _expanded;
            set
            {
                // Assigning the current value again does nothing, so the callback runs only on a
                // real toggle.
                if (this.SetAndRaiseIfChanged(ref _expanded, value, nameof(Expanded)))
                {
                    OnExpandClick?.Invoke(this);
                }
            }
        }
    }
}
