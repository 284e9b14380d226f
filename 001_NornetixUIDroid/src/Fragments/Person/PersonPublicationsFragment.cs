/*
 * Lists a person's publications as keyword search results inside a profile screen. The view model
 * is taken from the parent PersonProfileFragment, and OnViewCreated wires a RecyclerView, a
 * sort-aware filters panel in the adapter header and two subscriptions. Choosing sort options
 * starts a new search, and a loaded result makes the list and panel visible and prepares the
 * content filter. Every subscription goes into Subscriptions, so they all share one lifetime
 * scope.
 */
using System;
using System.Reactive.Linq;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.ProfileInfo;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Features.Search.KeywordSearch;
using Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters;
using Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.ContentFilter;
using Nornetix.UI.Droid.Helpers;
using View = Android.Views.View;

namespace Nornetix.UI.Droid.Fragments.Person
{
    public class PersonPublicationsFragment : Base.BaseViewModelFragment2<UserPublicationsViewModel>
    {
        private ViewGroup mainView;
        private ContentFilterAdapter contentFilterAdapter;
        private SearchFiltersPanel filtersPanel;
        private RecyclerView publications;


        public PersonPublicationsFragment() { }

        public static PersonPublicationsFragment Create() => new PersonPublicationsFragment();

        /// <summary>
        /// Requires nesting in PersonProfileFragment: the as-cast yields null for any other parent
        /// and the ViewModel access then throws.
        /// </summary>
        public override UserPublicationsViewModel CreateModelInstance() => (ParentFragment as PersonProfileFragment).ViewModel.Publications;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            mainView = (ViewGroup)inflater.Inflate(Resource.Layout.person_disscussions_fragment, null);

            return mainView;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState); 

            publications = view.FindViewById<RecyclerView>(Resource.Id.publications);
            // Lets the RecyclerView skip re-measuring itself when only the adapter's items change.
            publications.HasFixedSize = true;
            publications.SetLayoutManager(new LinearLayoutManager(Activity,
                RecyclerView.Vertical,
                false));

            filtersPanel = new SearchFiltersPanel(Context)
                .BehaviorFor(ViewModel.SearchPanel.SortButton)
                .Apply(Subscriptions);
            // Stays hidden until ProcessResults sees the first loaded result.
            filtersPanel.Visibility = ViewStates.Invisible;

            ViewModel.SearchPanel.SortButton
                .NeedToApplySortOptions
                .Subscribe(sortOptions => StartNewSearch(sortOptions.SortParametersSet))
                .InScopeOf(Subscriptions);

            publications.SetAdapter(new KeywordSearchDataAdapter(Context, ViewModel.SearchPanel)
            {
                IsLoaderAlwaysCollapsed = true
            }
                .Make(x =>
                {
                    var searchNumbers = new RelativeLayout(Context)
                    {
                        LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
                    };
                    searchNumbers.SetPadding(0, 0, SizeConverter.DpToPx(16f), 0);
                    var header = new VerticalStackView(Context)
                    {
                        Items = new View[]
                        {
                            searchNumbers,
                            filtersPanel
                        }
                    };
                    x.SetHeader(header);
                }));

            ViewModel.SearchPanel
                .ObserveProperty(x => x.SearchResultIsLoaded, true)
                .Subscribe(_ => ProcessResults())
                .InScopeOf(Subscriptions);
        }

        private void ProcessResults()
        {
            // The observed flag also emits when it turns false; those emissions do nothing, so
            // this method never hides the list again.
            if (ViewModel.SearchPanel.SearchResultIsLoaded)
            {
                SetUIVisibility(true);
                // Called on each load with the current search parameters, so the content filter
                // follows the latest search.
                filtersPanel.EnsureContentFilterInitialized(ViewModel.SearchPanel.SearchParameters);
            }
        }

        private void SetUIVisibility(bool visible = true)
        {
            // The chained assignment gives both views the same state; false maps to Invisible,
            // which keeps their layout space, not Gone.
            publications.Visibility = filtersPanel.Visibility = visible ? ViewStates.Visible : ViewStates.Invisible;
        }

        private void StartNewSearch(bool withSort = false)
        {
            // Sort usage is written to the shared parameters before the command runs, so the new
            // search reads it.
            ViewModel.SearchPanel.SearchParameters.UseSortFilter(withSort);
            ViewModel.SearchPanel.NewSearch.Execute();
        }
    }
}
