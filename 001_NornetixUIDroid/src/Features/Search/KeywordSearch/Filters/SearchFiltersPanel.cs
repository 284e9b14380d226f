/*
 * Builds a vertical bar with a horizontal list of content type buttons above a row that holds a
 * sort title label and a sort direction label. BehaviorFor ties the panel to a
 * SortButtonViewModel: it keeps the view model in sortButton and pushes its title and direction
 * onto the labels on the main thread. EnsureContentFilterInitialized builds the content type list
 * lazily from stored search parameters, and builds it again only after InvalidateContentFilter.
 * SelectContentType leaves exactly one content type selected, refreshes the buttons and resets
 * sorting through the bound sort button.
 */
using System;
using System.Linq;
using System.Reactive.Linq;

using Android.Content;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;

using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters;
using Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.ContentFilter;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters
{
    /// <summary>
    /// The bar above the keyword search results: one button per content type of the last result
    /// set (one selected at a time) and the sort button. Choosing another content type clears the
    /// sorting and asks for a new search.
    /// </summary>
    public class SearchFiltersPanel : LinearLayout, IBindable<SearchFiltersPanel, SortButtonViewModel>
    {
        /// <summary>
        /// Horizontal list whose adapter is replaced each time the content filter is initialized.
        /// </summary>
        private readonly RecyclerView contentFilters;
        private readonly TextView sortTitle;
        private readonly TextView sortDirection;
        /// <summary>
        /// Null until BehaviorFor runs. The click handlers and SelectContentType check it, so taps
        /// made before binding have no effect on sorting.
        /// </summary>
        private SortButtonViewModel sortButton;
        private KeywordSearchParameters searchParameters;
        /// <summary>
        /// False at start and after InvalidateContentFilter. EnsureContentFilterInitialized sets
        /// it, so later calls keep the existing adapter and parameters.
        /// </summary>
        private bool contentFilterInitialized;

        public SearchFiltersPanel(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            contentFilters = new RecyclerView(context);
            contentFilters.SetLayoutManager(new LinearLayoutManager(context, LinearLayoutManager.Horizontal, false));
            AddView(contentFilters, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            var sortRow = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            sortTitle = new TextView(context);
            sortDirection = new TextView(context);
            sortRow.AddView(sortTitle);
            sortRow.AddView(sortDirection);
            AddView(sortRow, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            // Tapping the title opens the options dialog. Tapping the direction label toggles the
            // direction through the view model, and its SortDirection stream then updates the
            // label.
            sortTitle.Click += (sender, args) => ShowSortOptions();
            sortDirection.Click += (sender, args) => sortButton?.ToggleSortDirection();
        }

        public BehaviorSet<SortButtonViewModel, SearchFiltersPanel> BehaviorFor(SortButtonViewModel viewModel)
        {
            // sortButton is set first so that clicks reach the newly bound view model. Both
            // subscriptions belong to the behavior's subscription scope and are moved to the main
            // thread, because Android views may only be changed there.
            return new BehaviorSet<SortButtonViewModel, SearchFiltersPanel>(viewModel, this)
                .With((vm, view, subscriptions) =>
                {
                    view.sortButton = vm;
                    vm.Title
                        .ObserveOnMainThread()
                        .Subscribe(title => view.sortTitle.Text = title)
                        .InScopeOf(subscriptions);
                    vm.SortDirection
                        .ObserveOnMainThread()
                        .Subscribe(direction =>
                        {
                            // Asc and Desc each get a fixed one-character glyph. Any other value
                            // leaves the label empty.
                            view.sortDirection.Text = direction switch
                            {
                                SortDirection.Asc => "\u2191",
                                SortDirection.Desc => "\u2193",
                                _ => string.Empty
                            };
                        })
                        .InScopeOf(subscriptions);
                });
        }

        /// <summary>
        /// The parameters of the last result set, whose content types the buttons show.
        /// </summary>
        internal KeywordSearchParameters SearchParameters => searchParameters;

        /// <summary>
        /// The next result set rebuilds the content type buttons.
        /// </summary>
        public void InvalidateContentFilter()
        {
            contentFilterInitialized = false;
        }

        /// <summary>
        /// Builds the content type buttons from the parameters' content types, once after each
        /// invalidation.
        /// </summary>
        public void EnsureContentFilterInitialized(KeywordSearchParameters parameters)
        {
            // Calls made between invalidations are ignored, so any parameters passed then are
            // dropped and the old buttons stay.
            if (contentFilterInitialized)
                return;

            searchParameters = parameters;
            // A new adapter is created rather than refreshed. It receives the panel itself, which
            // is why searchParameters is assigned first.
            contentFilters.SetAdapter(new ContentFilterAdapter(this));
            contentFilterInitialized = true;
        }

        internal void SelectContentType(SearchContentType contentType)
        {
            // Tapping the type that is already selected does nothing: the buttons are not
            // refreshed and sorting is not reset.
            if (contentType.Selected)
                return;

            // Each type is compared with == against the tapped one. With types A, B and C and B
            // tapped, A and C become false and B becomes true. If contentType is not in the list,
            // no type stays selected. searchParameters is null until
            // EnsureContentFilterInitialized has run.
            foreach (var type in searchParameters.ContentFilterParameters.SearchContentTypes)
                type.Selected = type == contentType;

            contentFilters.GetAdapter()?.NotifyDataSetChanged();
            // Runs only when a sort button is bound, and only after the buttons have been
            // refreshed.
            sortButton?.ClearSortingAndApplyOptions();
        }

        private void ShowSortOptions()
        {
            // No dialog is shown before a view model is bound.
            if (sortButton == null)
                return;

            // The options are copied once, so the index the dialog reports maps to the same option
            // whose title appeared at that position.
            var options = sortButton.Options.ToList();
            new AlertDialog.Builder(Context)
                .SetItems(options.Select(o => o.Title).ToArray(), (sender, args) => options[args.Which].Action?.Invoke())
                .Show();
        }
    }
}
