/*
 * Runs an Android keyword-search screen with a query box, a collapsible custom-filter panel and a
 * result list whose header holds sort and filter controls, all backed by the view model's
 * SearchPanel. Each search path (IME Done, Apply, Clear and a sort change) goes through
 * StartNewSearch. StartNewSearch writes the query text and the sort flag into SearchParameters and
 * then executes NewSearch. When SearchResultIsLoaded turns true, ProcessResults hides the loader,
 * shows the list, the header and the filter area, and builds the header's content filter once per
 * flagged search. Expanding or collapsing the filter panel is animated, and collapsing also
 * rebuilds a summary row of applied complexity and importance labels.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Com.Elretia.Itemanimators;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Search.KeywordSearch;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Articles;
using Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters;
using Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Node = Nornetix.CrossCutting.Data.Node;
using View = Android.Views.View;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch
{
	/// <summary>
	/// Ties the fragment to KeywordSearchViewModel for navigation.
	/// </summary>
	[NavigatableFragment(typeof(KeywordSearchViewModel), HostInActivity = true)]
	public class KeywordSearchFragment : BaseViewModelFragment2<KeywordSearchViewModel>, INavigationItemHost
	{
		private RecyclerView _keywordSearchResultList;
		private KeywordSearchDataAdapter _keywordSearchResultAdapter;
		private CustomLoadingIndicator _loadingIndicator;
		private SwipeRefreshLayout _swipeContainer;
		private ImageView _customFilterIcon;
		private LinearLayout _customFilter;
		/// <summary>
		/// Grows or shrinks the _customFilter container between zero and the result frame's height.
		/// </summary>
		private CustomFiltersViewResizeAnimation _notesViewResizeAnimation;
		private CustomFilterAdapter _customFilterAdapter;
		private RecyclerView _customFilters;
		private SearchFiltersPanel _filtersPanel;
		/// <summary>
		/// Open state of the custom-filter panel, read by every toggle and changed only by
		/// ExpandCustomFiltersView, CollapseCustomFiltersView and OnCreateView.
		/// </summary>
		private bool _сustomFiltersViewIsExpanded;
		private TextView _customFilterButton, _selectedFiltersCount, _clearFilterButton;
		private EditText _newSearchQuery;
		private Button _applyButton;
		/// <summary>
		/// When true, the next loaded result builds the header's content filter from the current
		/// search parameters and then clears the flag; the query, Apply and Clear paths set it
		/// again.
		/// </summary>
		private bool _needSetContentFilter;
		private LinearLayout _appliedComplexityImportanceLayout;
		private RelativeLayout _customFilterArea;
		private View _resultFrame;

		public override void OnAttach(Context context)
		{
			base.OnAttach(context);
			// Keeps the soft keyboard hidden when the screen opens.
			Activity?.Window!.SetSoftInputMode(SoftInput.StateHidden);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// A change of sort options starts a search with the sort filter switched on; the
			// subscription lives as long as Subscriptions.
			ViewModel.SearchPanel.SortButton.NeedToApplySortOptions.Subscribe(sortOptions =>
			{
				this.StartNewSearch(sortOptions.SortParametersSet);
			}).InScopeOf(Subscriptions);

			View view = inflater.Inflate(Resource.Layout.KeywordSearchLayout, container, false);
			// Each new view starts collapsed, with the content filter still to be built, so the
			// first loaded result fills the header.
			this._сustomFiltersViewIsExpanded = false;
			this._needSetContentFilter = true;

			this._applyButton = view.FindViewById<Button>(Resource.Id.ApplyButton);
			// Apply commits the pending filter choices and starts a search.
			this._applyButton.Click += Weak.EventHandler(this, me =>
			{
				this.OnApplyFilters();
			});
			this._resultFrame = view.FindViewById<View>(Resource.Id.ResultFrame);
			this._appliedComplexityImportanceLayout = view.FindViewById<LinearLayout>(Resource.Id.AppliedComplexityImportanceLayout);
			this._customFilterIcon = view.FindViewById<ImageView>(Resource.Id.CustomFilterIcon);
			this._customFilter = view.FindViewById<LinearLayout>(Resource.Id.CustomFilter);
			this._newSearchQuery = view.FindViewById<EditText>(Resource.Id.NewSearchQuery);
			// The query box is seeded from the stored query, so a recreated view shows the
			// previous search text.
			this._newSearchQuery.Text = this.ViewModel.SearchPanel.SearchParameters.SearchQuery;
			this._newSearchQuery.EditorAction += this.OnSearchQueryEditorAction;
			this._newSearchQuery.ClearFocus();
			this._customFilterArea = view.FindViewById<RelativeLayout>(Resource.Id.CustomFilterArea);
			this._customFilterButton = view.FindViewById<TextView>(Resource.Id.CustomFilterButton);
			this._customFilterButton.Click += OnCustomFilterButtonClick;
			this._selectedFiltersCount = view.FindViewById<TextView>(Resource.Id.SelectedFiltersCount);
			this._clearFilterButton = view.FindViewById<TextView>(Resource.Id.ClearFilterButton);
			this._clearFilterButton.Click += OnClearCustomFilterClick;
			this._swipeContainer = view.FindViewById<SwipeRefreshLayout>(Resource.Id.SwipeContainer);
			this._swipeContainer.Enabled = true;
			this._swipeContainer.SetColorSchemeResources(Resource.Color.At10Surface);
			this._swipeContainer.Refresh += this.SwipeContainer_Refresh;
			var loadingIndicator = view.FindViewById<LinearLayout>(Resource.Id.LoadingIndicator);
			this._loadingIndicator = new CustomLoadingIndicator(loadingIndicator);
			this._keywordSearchResultList = view.FindViewById<RecyclerView>(Resource.Id.KeywordSearchResultList);
			// The list stays hidden until ProcessResults sees a loaded result.
			this._keywordSearchResultList.Visibility = ViewStates.Invisible;
			this._keywordSearchResultList.HasFixedSize = true;
			var layoutManager = new LinearLayoutManager(this.Context, LinearLayoutManager.Vertical, false);
			this._keywordSearchResultList.SetLayoutManager(layoutManager);
			this._filtersPanel = new SearchFiltersPanel(Context)
				.BehaviorFor(this.ViewModel.SearchPanel.SortButton)
				.Apply(Subscriptions);
			this._filtersPanel.Visibility = ViewStates.Invisible;
			this._keywordSearchResultAdapter = new KeywordSearchDataAdapter(Context, this.ViewModel.SearchPanel);
			this._keywordSearchResultList.SetAdapter(_keywordSearchResultAdapter);
			// The filters panel is the list's header, so it scrolls with the results.
			this._keywordSearchResultAdapter.SetHeader(_filtersPanel);
			this._notesViewResizeAnimation = new CustomFiltersViewResizeAnimation(_customFilter) { Duration = 300 };
			// The adapter calls ResetApplyButton on each selection change, so Apply's enabled
			// state follows the pending edits.
			this._customFilterAdapter = new CustomFilterAdapter(ViewModel, this.ResetApplyButton);
			this._customFilters = view.FindViewById<RecyclerView>(Resource.Id.CustomFilters);
			this._customFilters.HasFixedSize = true;
			this._customFilters.SetLayoutManager(new LinearLayoutManager(Context));
			this._customFilters.SetItemAnimator(new SlideDownAlphaAnimator());
			this._customFilters.SetChildDrawingOrderCallback(new ReverseOrderChildDrawingCallback());
			this._customFilters.SetAdapter(_customFilterAdapter);
			// Walks the grandchildren of the filter tree's root and expands those at path level 1,
			// so that level starts open.
			foreach (var node in _customFilterAdapter.Tree.Children.SelectMany(c => c.Children))
			{
				if (node.GetPath().Level == 1)
				{
					_customFilterAdapter.ExpandNode(node.GetPath());
				}
			}

			// ProcessResults checks the flag itself, so any notification where it is false changes
			// nothing.
			this.ViewModel.SearchPanel.ObserveProperty(x => x.SearchResultIsLoaded, true)
				.Subscribe(_ => this.ProcessResults())
				.InScopeOf(this.Subscriptions);

			return view;
		}

		public override void OnDestroyView()
		{
			// Detaches the handlers that OnCreateView attached to these three views.
			this._swipeContainer.Refresh -= SwipeContainer_Refresh;
			this._customFilterButton.Click -= OnCustomFilterButtonClick;
			this._clearFilterButton.Click -= OnClearCustomFilterClick;
			base.OnDestroyView();
		}

		private void ResetApplyButton()
		{
			// Apply is enabled only while the custom filter selection has pending changes.
			if (this.ViewModel.SearchPanel.SearchParameters.CustomFilterParameters.HasPendingChanges)
			{
				this.EnableApplyButton();
			}
			else
			{
				this.DisableApplyButton();
			}
		}

		private void EnableApplyButton()
		{
			this._applyButton.Enabled = true;
		}

		private void DisableApplyButton()
		{
			this._applyButton.Enabled = false;
		}

		private void OnSearchQueryEditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			// Only the IME Done action starts a search; other editor actions are ignored.
			if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
				this.StartNewSearchQuery();
		}

		private void StartNewSearchQuery()
		{
			// A new query means the header's content filter must be built again when its results
			// arrive.
			this._needSetContentFilter = true;
			this._filtersPanel.InvalidateContentFilter();
			if (this._сustomFiltersViewIsExpanded)
				this.CollapseCustomFiltersView();
			// Hides the header, the list and the filter area behind the loader until
			// ProcessResults shows them again.
			this.SetUIVisibility(false);
			this._loadingIndicator?.ShowLoadingIndicator();
			this.StartNewSearch();
			this.HideKeyboard();
		}

		private void SetUIVisibility(bool visible = true)
		{
			this._filtersPanel.Visibility = visible ? ViewStates.Visible : ViewStates.Invisible;
			this._keywordSearchResultList.Visibility = visible ? ViewStates.Visible : ViewStates.Invisible;
			this._customFilterArea.Visibility = visible ? ViewStates.Visible : ViewStates.Invisible;
		}

		private void HideKeyboard()
		{
			this._newSearchQuery.HideKeyboard();
		}

		private void OnClearCustomFilterClick(object sender, EventArgs e)
		{
			// Does nothing when no filters are applied, so tapping Clear with nothing applied
			// starts no search.
			var hasAppliedFilters = this.ViewModel.SearchPanel.SearchParameters.CustomFilterParameters.
				GetAppliedFilters().Any();
			if (hasAppliedFilters)
			{
				this._selectedFiltersCount.Visibility = ViewStates.Gone;
				this.ViewModel.SearchPanel.SearchParameters.CustomFilterParameters.ClearFilters();
				this._filtersPanel.RequestLayout();
				this.StartNewSearch();
				this._needSetContentFilter = true;
				this._filtersPanel.InvalidateContentFilter();
				this.ResetApplyButton();
				if (this._сustomFiltersViewIsExpanded)
					this.CollapseCustomFiltersView();
			}
		}

		private void OnApplyFilters()
		{
			this._needSetContentFilter = true;
			this._filtersPanel.InvalidateContentFilter();
			// Pending selections are committed before the applied set is read, so the badge shows
			// the new state.
			this.ViewModel.SearchPanel.SearchParameters.CustomFilterParameters.ApplySelectedFilters();
			var appliedFilters = this.ViewModel.SearchPanel.SearchParameters.CustomFilterParameters.
				GetAppliedFilters();
			if (appliedFilters.Any())
			{
				this._selectedFiltersCount.Visibility = ViewStates.Visible;
				// The badge shows how many filters are applied, for example "3" for three filters.
				this._selectedFiltersCount.Text = appliedFilters.Count.ToString();
				this._filtersPanel.RequestLayout();
			}
			else
			{
				this._selectedFiltersCount.Visibility = ViewStates.Gone;
				this._filtersPanel.RequestLayout();
				// With nothing applied, Apply is disabled until the selection changes again.
				this.DisableApplyButton();
			}
			this.StartNewSearch();
			// Apply always collapses the panel; CollapseCustomFiltersView does not check whether
			// the panel is open.
			this.CollapseCustomFiltersView();
		}

		private void StartNewSearch(bool withSort = false)
		{
			// Every search takes the query from the text box, so a sort or filter search also
			// picks up edits that were never submitted.
			this.ViewModel.SearchPanel.SearchParameters.SetSearchQuery(this._newSearchQuery.Text);
			// withSort is true only for searches from the sort button; the other callers use the
			// default false.
			this.ViewModel.SearchPanel.SearchParameters.UseSortFilter(withSort);
			this.ViewModel.SearchPanel.NewSearch.Execute();
		}

		private void ProcessResults()
		{
			// Results are shown only once the load has finished.
			if (this.ViewModel.SearchPanel.SearchResultIsLoaded)
			{
				this._loadingIndicator?.HideLoadingIndicator();
				this.SetUIVisibility();
				this.SetContentFilterCollectionView();
			}
		}

		private void SetContentFilterCollectionView()
		{
			// Builds the content filter once per flagged search; later loads, such as a swipe
			// refresh, keep the header's current content filter.
			if (this._needSetContentFilter)
			{
				this._filtersPanel.EnsureContentFilterInitialized(ViewModel.SearchPanel.SearchParameters);
				this._needSetContentFilter = false;
			}
		}

		private void OnCustomFilterButtonClick(object sender, EventArgs e)
		{
			if (this._сustomFiltersViewIsExpanded)
				this.CollapseCustomFiltersView();
			else
				this.ExpandCustomFiltersView();
		}

		private void CollapseCustomFiltersView()
		{
			this._сustomFiltersViewIsExpanded = false;
			this._clearFilterButton.Visibility = ViewStates.Gone;
			this._customFilterIcon.SetImageResource(Resource.Drawable.ic_arrow_down);
			// Shrinks the panel from the result frame's height to zero.
			this._notesViewResizeAnimation.PrepareAnimation(this._resultFrame.Height, 0);
			this._notesViewResizeAnimation.AnimationTarget.Visibility = ViewStates.Gone;
			this._appliedComplexityImportanceLayout.Visibility = ViewStates.Gone;
			var appliedFilters = this.ViewModel.SearchPanel.SearchParameters.CustomFilterParameters.
				GetAppliedFilters();
			// Applied filters map a filter name to its section and are split here into complexity
			// and importance entries.
			var difficulties = appliedFilters.Where(f => f.Value == FilterSection.Complexity)
				.ToDictionary(k => k.Key, v => v.Value);
			var importances = appliedFilters.Where(f => f.Value == FilterSection.Importance)
				.ToDictionary(k => k.Key, v => v.Value);
			if (difficulties.Any() || importances.Any())
			{
				this._appliedComplexityImportanceLayout.RemoveAllViews();
				// Counts all applied complexity and importance filters together, to decide whether
				// the summary row hides any of them.
				var firstAppliedFilters = difficulties.Union(importances)
					.ToDictionary(k => k.Key, v => v.Value);
				// The summary shows at most two labels: the first complexity filter and the first
				// importance filter.
				var showedFilters = new Dictionary<string, FilterSection>();
				if (difficulties.Any())
					showedFilters.Add(difficulties.First().Key, difficulties.First().Value);
				if (importances.Any())
					showedFilters.Add(importances.First().Key, importances.First().Value);
				// With two complexity filters and one importance filter the count is 3, so two
				// labels and "..." are shown. With one of each, two labels and no "..." are shown.
				// With two complexity filters only, one label is shown, and the Count > 1 check
				// below adds "...".
				if (firstAppliedFilters.Count > 2)
				{
					this.SetFilterLabels(showedFilters);
					this.SetMoreLabel();
				}
				else
				{
					this.SetFilterLabels(showedFilters);
					if (difficulties.Count > 1 || importances.Count > 1)
						this.SetMoreLabel();
				}
				this._appliedComplexityImportanceLayout.Visibility = ViewStates.Visible;
			}
			this._customFilter.StartAnimation(_notesViewResizeAnimation);
		}

		private void SetMoreLabel()
		{
			// -2 is LayoutParams.WRAP_CONTENT for both width and height, so "..." takes only the
			// space of its text.
			var moreLabel = CreateFilterLabel(Android.Graphics.Color.ParseColor("#333333"), -2, -2);
			moreLabel.SetText("...", TextView.BufferType.Normal);
			this._appliedComplexityImportanceLayout.AddView(moreLabel);
		}

		private TextView CreateFilterLabel(Android.Graphics.Color textColor, int widht, int height)
		{
			var label = new TextView(this.Context)
			{
				Id = View.GenerateViewId(),
				LayoutParameters = new LinearLayout.LayoutParams(widht, height),
				Gravity = GravityFlags.Center
			};
			label.SetBackgroundColor(Android.Graphics.Color.Transparent);
			label.SetTextColor(textColor);
			// The text size is taken in pixels, because GetDimension already returns the resource
			// dimension converted to pixels.
			label.SetTextSize(Android.Util.ComplexUnitType.Px, this.Resources.GetDimension(Resource.Dimension.slt_2));
			label.SetTypeface(ResourcesCompat.GetFont(this.Context, Resource.Font.gotham_bold), Android.Graphics.TypefaceStyle.Bold);
			var parameters = (LinearLayout.LayoutParams)label.LayoutParameters;
			// An 8dp right margin separates neighbouring labels in the summary row.
			var mainSpace = SizeConverter.DpToPx(8);
			parameters.SetMargins(0, 0, mainSpace, 0);
			return label;
		}

		private void SetFilterLabels(Dictionary<string, FilterSection> firstAppliedFilters)
		{
			foreach (var filter in firstAppliedFilters)
			{
				// Each filter label is a fixed 32×24dp box with white text, styled below by its
				// section.
				var label = CreateFilterLabel(Android.Graphics.Color.White, SizeConverter.DpToPx(32), SizeConverter.DpToPx(24));
				switch (filter.Value)
				{
					case FilterSection.Importance:
						// ImportanceNames is searched for the entry whose value equals the filter
						// name, and that entry's key is passed on; when nothing matches,
						// FirstOrDefault yields the default key.
						label.ApplyImportance(this.ViewModel.SearchPanel.SearchParameters.CustomFilterParameters.ImportanceNames.FirstOrDefault(x => x.Value == filter.Key).Key);
						break;
					case FilterSection.Complexity:
						// The complexity level is matched by name; when nothing matches,
						// FirstOrDefault yields null.
						label.ApplyComplexity(this.ViewModel.SearchPanel.SearchParameters.CustomFilterParameters.ComplexityLevels.FirstOrDefault(x => x.Name == filter.Key));
						break;
				}

				this._appliedComplexityImportanceLayout.AddView(label);
			}
		}

		private void ExpandCustomFiltersView()
		{
			this._сustomFiltersViewIsExpanded = true;
			var hasAppliedFilters = this.ViewModel.SearchPanel.SearchParameters.CustomFilterParameters.
				GetAppliedFilters().Any();
			// Clear is offered only when some filters are applied.
			if (hasAppliedFilters)
				this._clearFilterButton.Visibility = ViewStates.Visible;
			this._customFilterIcon.SetImageResource(Resource.Drawable.arrow_up_icon);
			// Grows the panel from zero to the result frame's height.
			this._notesViewResizeAnimation.PrepareAnimation(0, this._resultFrame.Height);
			this._notesViewResizeAnimation.AnimationTarget.Visibility = ViewStates.Visible;
			// The summary row is hidden while the panel is open, because the full filter list is
			// visible then.
			this._appliedComplexityImportanceLayout.Visibility = ViewStates.Gone;
			this._customFilter.StartAnimation(_notesViewResizeAnimation);
		}

		private void SwipeContainer_Refresh(object sender, EventArgs e)
		{
			// The swipe spinner is switched off as soon as Run returns.
			this.ViewModel.SearchPanel.Collection.Refresh.Run(false);
			this._swipeContainer.Refreshing = false;
		}

		/// <summary>
		/// Required by INavigationItemHost; each fragment instance creates its own NavigationItem.
		/// </summary>
		public NavigationItem NavigationItem { get; } = new NavigationItem();
	}
}
