/*
 * Turns the keyword search view model's CustomFilterModel into a Tree of Nodes for the TreeAdapter
 * base, and picks a view holder for each node. Node types -3 and -2 mark groups and sections.
 * Every other node is a filter row, whose view type is 100 plus its parent section's FilterSection
 * value. OnCreateNodeViewHolder maps that type back to a row holder. Binding fills groups, fills
 * section headers with name, expanded state and selected count, and gives rows the view model and
 * the callback run when filter state changes.
 */
using System;
using System.Linq;

using Android.Views;

using AndroidX.RecyclerView.Widget;

using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.Core.Presentation.Search.KeywordSearch;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    /// <summary>
    /// The custom filter tree of the keyword search: groups, their sections (expandable) and each
    /// section's filter row, built from the view model's CustomFilterModel.
    /// </summary>
    public class CustomFilterAdapter : TreeAdapter
    {
        /// <summary>
        /// The group and section types are negative, keeping them apart from row types, which are
        /// ItemViewTypeBase plus a section value.
        /// </summary>
        private const int GroupViewType = -3;
        private const int SectionViewType = -2;
        private const int ItemViewTypeBase = 100;

        /// <summary>
        /// Held so section headers can count selected filters and rows can read and change the
        /// filters when bound.
        /// </summary>
        private readonly KeywordSearchViewModel viewModel;
        private readonly Action onFiltersStateChanged;

        public CustomFilterAdapter(KeywordSearchViewModel viewModel, Action onFiltersStateChanged)
        {
            this.viewModel = viewModel;
            this.onFiltersStateChanged = onFiltersStateChanged;

            // The expand and collapse interaction comes from the section holder's helper and is
            // added before SetTree.
            AddDecoration(FilterGroupSectionViewHolder.CreateExpandCollapseInteraction(null, viewModel));
            SetTree(BuildTree(viewModel));
        }

        /// <summary>
        /// A filter row's view type is its section's, so each section gets its own row holder.
        /// </summary>
        public override int GetNodeViewType(Node node)
        {
            if (node.NodeType == SectionViewType || node.NodeType == GroupViewType)
                return node.NodeType;

            // A row's section is read from its parent node's ITreeNode, as NodeContent data. For
            // example, a row under section value 3 gets type 103.
            var section = node.Parent.GetData<ITreeNode>().NodeContent.GetData<FilterSection>();
            return ItemViewTypeBase + (int)section;
        }

        public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
        {
            switch (viewType)
            {
                case GroupViewType:
                    return FilterGroupViewHolder.Create(parent);
                case SectionViewType:
                    return FilterGroupSectionViewHolder.Create(parent);
            }

            // Reverses GetNodeViewType, so 103 - 100 gives section 3. A section with no case here
            // gets an EmptyViewHolder.
            switch ((FilterSection)(viewType - ItemViewTypeBase))
            {
                case FilterSection.Subspecialty:
                    return SubspecialtyFilterItemViewHolder.Create(parent);
                case FilterSection.Importance:
                    return ImportanceFilterItemViewHolder.Create(parent);
                case FilterSection.Complexity:
                    return ComplexityFilterItemViewHolder.Create(parent);
                case FilterSection.Tier:
                    return TierFilterItemViewHolder.Create(parent);
                case FilterSection.Rating:
                    return RatingFilterItemViewHolder.Create(parent);
                case FilterSection.Mastery:
                    return MasteryFilterItemViewHolder.Create(parent);
                case FilterSection.Tagged:
                    return TaggedFilterItemViewHolder.Create(parent);
                default:
                    return EmptyViewHolder.Create(parent);
            }
        }

        public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
        {
            switch (holder)
            {
                case FilterGroupViewHolder group:
                    group.Initialize(node);
                    break;
                case FilterGroupSectionViewHolder section:
                    // The header shows the enum name in upper case, so a Tier section shows
                    // "TIER".
                    section.Name.Text = node.GetData<ITreeNode>().NodeContent.GetData<FilterSection>().ToString().ToUpper();
                    section.SetExpanded(node.Expanded);
                    // The selected filters are re-read on every bind. Only those whose value is
                    // this node's section are counted and passed along with the expanded flag.
                    var selectedFilters = viewModel.SearchPanel.SearchParameters.CustomFilterParameters.GetSelectedFilters();
                    section.SetSelectedFiltersCount(node.Expanded,
                        selectedFilters.Count(x => x.Value == node.GetData<ITreeNode>().NodeContent.GetData<FilterSection>()));
                    break;
                case FilterItemViewHolder item:
                    // Initialize runs before Bind, so the row has its node, view model and
                    // callback by the time it binds.
                    item.Initialize(node, viewModel, onFiltersStateChanged);
                    item.Bind();
                    break;
            }
        }

        private static Tree BuildTree(KeywordSearchViewModel viewModel)
        {
            var tree = new Tree();
            // Only the top-level items are added here; CreateNode adds the deeper levels
            // recursively.
            tree.Children.AddRange(viewModel.CustomFilterModel.Items.Select(x => CreateNode(x)));
            return tree;
        }

        private static Node CreateNode(ITreeNode item)
        {
            var node = new Node
            {
                NodeType = item.NodeType,
                Data = item,
                // Groups always stand open; sections open on a tap.
                Expanded = item.NodeType == GroupViewType
            };

            // Only IRootTreeNode items get children. Every other item becomes a leaf node.
            if (item is IRootTreeNode root)
                node.Children.AddRange(root.Items.Select(CreateNode));

            return node;
        }
    }
}
