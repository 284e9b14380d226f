using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    /// <summary>
    /// A tap on an expandable holder's click surface (its whole row unless ClickSurface says
    /// otherwise) expands or collapses its node, turns the holder to the new state and then reports
    /// the node and holder to the handler.
    /// </summary>
    public class ExpandCollapseDecoration : ITreeNodeViewHolderDecoration
    {
        private readonly Action<Node, RecyclerView.ViewHolder> handler;

        public ExpandCollapseDecoration(Action<Node, RecyclerView.ViewHolder> handler = null)
        {
            this.handler = handler;
        }

        public Func<RecyclerView.ViewHolder, View> ClickSurface { get; set; } = h => h is IExpandable ? h.ItemView : null;

        public bool CanAttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder)
        {
            return holder is IExpandable && ClickSurface(holder) != null;
        }

        public void AttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder)
        {
            ClickSurface(holder).Click += (sender, args) =>
            {
                var position = holder.AdapterPosition;
                if (position == RecyclerView.NoPosition)
                    return;

                var node = adapter.Tree.GetNode(position);
                adapter.ToggleNode(node);
                ((IExpandable)holder).SetExpanded(node.Expanded, true);
                handler?.Invoke(node, holder);
            };
        }
    }
}
