/*
 * Turns a deck master view model into a tree for a RecyclerView and shows each node with a
 * matching view holder. The tree holds one header node for the view model's statistic, then one
 * group node per distinct section, each holding that section's item nodes. Each node's NodeType is
 * its view type, which decides which holder gets created for it. Binding always passes the node to
 * that holder's Initialize.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Cards.DeckMaster;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.Cards.PersonalDeckMaster {
    public class DeckMasterRecyclerViewAdapter : TreeAdapter {
        /// <summary>
        /// These constants are both the RecyclerView view types and the NodeType values set in
        /// BuildTree, so they must stay distinct.
        /// </summary>
        private const int DeckMasterHeaderViewType = 1;
        private const int DeckMasterGroupHeaderViewType = 2;
        private const int DeckMasterItemViewType = 3;
        private readonly DeckMasterViewModel _viewModel;

        public DeckMasterRecyclerViewAdapter(DeckMasterViewModel viewModel) {
            _viewModel = viewModel;

            // The expand/collapse decoration is added once here, before the tree is set.
            AddDecoration(DeckMasterGroupHeaderViewHolder.CreateExpandCollapseInteraction());

            SetTree(BuildTree(viewModel));
        }

        /// <summary>
        /// This depends on BuildTree storing only the three view type constants in NodeType; any
        /// other value falls to the null arm in OnCreateNodeViewHolder.
        /// </summary>
        public override int GetNodeViewType(Node node) {
            return node.NodeType;
        }

        public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType) {
            return viewType switch {
                DeckMasterHeaderViewType => CreateDeckMasterHeaderViewHolder(parent),
                DeckMasterGroupHeaderViewType => CreateDeckMasterGroupHeaderViewHolder(parent),
                DeckMasterItemViewType => CreateDeckMasterItemViewHolder(parent),
                _ => null
            };
        }

        public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node) {
            if (holder.ItemViewType == DeckMasterHeaderViewType) {
                OnBindDeckMasterHeaderViewHolder(node, (DeckMasterHeaderViewHolder)holder);
            }

            // Each cast matches the holder that OnCreateNodeViewHolder made for the same view
            // type.
            switch (holder.ItemViewType) {
                case DeckMasterHeaderViewType:
                    OnBindDeckMasterHeaderViewHolder(node, (DeckMasterHeaderViewHolder)holder);
                    break;
                case DeckMasterGroupHeaderViewType:
                    OnBindDeckMasterGroupHeaderViewHolder(node, (DeckMasterGroupHeaderViewHolder)holder);
                    break;
                case DeckMasterItemViewType:
                    OnBindDeckMasterItemViewHolder(node, (DeckMasterItemViewHolder)holder);
                    break;
            }
        }

        private RecyclerView.ViewHolder CreateDeckMasterHeaderViewHolder(ViewGroup parent) {
            // Only the header holder gets the view model; the group and item holders are built
            // from the parent alone.
            return DeckMasterHeaderViewHolder.Create(parent, _viewModel);
        }

        private RecyclerView.ViewHolder CreateDeckMasterGroupHeaderViewHolder(ViewGroup parent) {
            return DeckMasterGroupHeaderViewHolder.Create(parent);
        }

        private RecyclerView.ViewHolder CreateDeckMasterItemViewHolder(ViewGroup parent) {
            return DeckMasterItemViewHolder.Create(parent);
        }

        private void OnBindDeckMasterHeaderViewHolder(Node node, DeckMasterHeaderViewHolder deckMasterHeaderViewHolder) {
            deckMasterHeaderViewHolder.Initialize(node);
        }

        private void OnBindDeckMasterGroupHeaderViewHolder(Node node, DeckMasterGroupHeaderViewHolder deckMasterGroupHeaderViewHolder) {
            deckMasterGroupHeaderViewHolder.Initialize(node);
        }

        private void OnBindDeckMasterItemViewHolder(Node node, DeckMasterItemViewHolder deckMasterItemViewHolder) {
            deckMasterItemViewHolder.Initialize(node);
        }

        /// <summary>
        /// Example: items in sections A, B, A give children header, group A with two items, group B
        /// with one item. GroupBy keeps keys in first-seen order and items in their original order.
        /// With no items, the tree holds only the header.
        /// </summary>
        private Tree BuildTree(DeckMasterViewModel viewModel) {
            var tree = new Tree();
            var deckMasterHeaderNode = new Node {
                NodeType = DeckMasterHeaderViewType,
                Expanded = true,
                Data = viewModel.Statistic
            };

            tree.Children.Add(deckMasterHeaderNode);

            // This query is deferred and runs when AddRange enumerates it below.
            var itemNodes = viewModel.Items
                .GroupBy(item => item.Section)
                .Select(group => {
                    var node = new Node {
                        NodeType = DeckMasterGroupHeaderViewType,
                        Data = group.Key,
                        Expanded = true
                    };
                    // Item nodes get no children and leave Expanded unset.
                    node.Children.AddRange(group.Select(item => new Node {
                        NodeType = DeckMasterItemViewType,
                        Data = item
                    }));
                    return node;
                });

            tree.Children.AddRange(itemNodes);

            return tree;
        }
    }
}
