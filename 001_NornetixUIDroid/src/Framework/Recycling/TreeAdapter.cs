/*
 * Flattens a Tree into RecyclerView rows. The row count and each row's node come from the tree,
 * subclasses create the holders and bind them by node, and decorations add behavior to holders as
 * they are created. Expand, collapse and toggle change the tree first, then pass its result
 * through Apply so the list animates only the affected rows.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    /// <summary>
    /// Shows the visible nodes of a tree as flat rows; expanding or collapsing a node inserts or
    /// removes the rows of its descendants.
    /// </summary>
    public abstract class TreeAdapter : RecyclerAdapter
    {
        private readonly List<ITreeNodeViewHolderDecoration> decorations = new List<ITreeNodeViewHolderDecoration>();

        public Tree Tree { get; private set; }

        /// <summary>
        /// No tree gives an empty list rather than an error.
        /// </summary>
        public override int ItemCount => Tree?.GetDescendantsCount() ?? 0;

        public void AddDecoration(ITreeNodeViewHolderDecoration decoration)
        {
            decorations.Add(decoration);
        }

        public void SetTree(Tree tree)
        {
            Tree = tree;
            // A new tree redraws every row, since its rows bear no relation to the old ones.
            NotifyDataSetChanged();
        }

        public virtual int GetNodeViewType(Node node) => node.NodeType;

        public abstract RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType);

        public abstract void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node);

        public override int GetItemViewType(int position) => GetNodeViewType(Tree.GetNode(position));

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var holder = OnCreateNodeViewHolder(parent, viewType);
            // Decorations attach once per holder, at creation rather than at bind, so recycled
            // holders never collect duplicate handlers.
            foreach (var decoration in decorations.Where(d => d.CanAttachTo(this, holder)))
            {
                decoration.AttachTo(this, holder);
            }
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            OnBindNodeViewHolder(holder, Tree.GetNode(position));
        }

        public TreeOperationResult ExpandNode(NodePath nodePath) => Apply(Tree.Expand(nodePath));

        public TreeOperationResult CollapseNode(NodePath nodePath) => Apply(Tree.Collapse(nodePath));

        public TreeOperationResult ToggleNode(Node node) => Apply(Tree.Toggle(node));

        /// <summary>
        /// Tells the list of the rows an operation on the tree removed and inserted.
        /// </summary>
        public TreeOperationResult Apply(TreeOperationResult result)
        {
            // Highest first, so each index still names the row it had before the removal: removing
            // 3, 4 and 5 notifies 5, then 4, then 3.
            foreach (var index in result.Removed.OrderByDescending(x => x))
            {
                NotifyItemRemoved(index);
            }
            // Lowest first, so each index is counted after the rows inserted before it are already
            // in place.
            foreach (var index in result.Inserted.OrderBy(x => x))
            {
                NotifyItemInserted(index);
            }
            return result;
        }
    }
}
