/*
 * Backs the header row of a collapsible filter section: its name, a toggle arrow and a badge
 * showing how many filters in that section are selected. Create inflates the row.
 * CreateExpandCollapseInteraction returns a decoration whose handler runs when a node is expanded
 * or collapsed. The handler reads the section from the node and counts the selected filters that
 * belong to it. It then passes the node's expanded state and that count to
 * SetSelectedFiltersCount, and finally forwards the node to the caller's callback. SetExpanded
 * only rotates the arrow.
 */
using System;
using System.Linq;

using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using Nornetix.Core.Presentation.Search.KeywordSearch;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;

using static Android.Views.View;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    public class FilterGroupSectionViewHolder :
        RecyclerView.ViewHolder,
        IExpandable
    {
        public ImageView Toggler { get; }
        public TextView Name { get; }
        public TextView SelectedFiltersCount { get; }

        public FilterGroupSectionViewHolder(
            View itemView) :
            base(itemView)
        {
            SelectedFiltersCount = itemView.FindViewById<TextView>(Resource.Id.selected_filters_count);
            Name = itemView.FindViewById<TextView>(Resource.Id.name);
            Toggler = itemView.FindViewById<ImageView>(Resource.Id.toggler);
        }

        public static FilterGroupSectionViewHolder Create(
            ViewGroup parent)
        {
            // attachToRoot is false because the RecyclerView attaches the row itself.
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_selected_filter_section, parent, false);
            return new FilterGroupSectionViewHolder(view);
        }

        public static ITreeNodeViewHolderDecoration CreateExpandCollapseInteraction(
            Action<Node> callback,
            KeywordSearchViewModel viewModel)
        {
            return new ExpandCollapseDecoration((node, holder) =>
            {
                var filterSectionNode = node.GetData<FilterGroupSection>();
                var currentsection = filterSectionNode.NodeContent.GetData<FilterSection>();
                var selectedFilters = viewModel.SearchPanel.SearchParameters.CustomFilterParameters.GetSelectedFilters();
                // The selected-filters map goes from filter name to its section, so only values
                // equal to this section are counted. For example, three selected filters with two
                // of them in this section gives a count of 2.
                var selectedFiltersCount = selectedFilters.Count(x => x.Value == currentsection);
                (holder as FilterGroupSectionViewHolder).SetSelectedFiltersCount(node.Expanded, selectedFiltersCount);
                callback?.Invoke(node);
            });
        }

        public void SetSelectedFiltersCount(
            bool expanded,
            int count)
        {
            // The badge appears only on a collapsed section that has at least one selection. For
            // example, collapsed with 2 selected shows "2", while expanded with 2 selected hides
            // it.
            if (expanded || count == 0)
                SelectedFiltersCount.Visibility = ViewStates.Gone;
            else
                SelectedFiltersCount.Visibility = ViewStates.Visible;
            // The text is written even when the badge is hidden, so it is already current when the
            // badge is shown later.
            SelectedFiltersCount.Text = count.ToString();
        }

        public void SetExpanded(
            bool expanded,
            bool animated = false)
        {
            Toggler.ExpandRotate(expanded, animated);
        }
    }
}
