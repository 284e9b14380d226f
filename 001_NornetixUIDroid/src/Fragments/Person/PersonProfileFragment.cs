/*
 * Builds the page frame in CreateView: spacing, an empty tab holder and a page container. Once the
 * view model reports IsLoaded, it fills the holder with the tab selector and the action buttons.
 * From then on, each tab value that is not null swaps the matching child fragment into the
 * container through ChildFragmentManager. All subscriptions join Subscriptions, so they end with
 * the fragment's scope. The action buttons read the profile at click time.
 */
using System;
using System.Reactive.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.ProfileInfo;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Helpers;
using NavigatableFragmentAttribute = Nornetix.UI.Droid.NavigatableFragmentAttribute;

namespace Nornetix.UI.Droid.Fragments.Person
{
    /// <summary>
    /// A member's public profile: Send Message, Follow and Website, then the tabs the member's
    /// settings allow, above the chosen tab's page. The pages are child fragments that take their view models from this fragment's.
    /// </summary>
    [NavigatableFragment(typeof(ProfileInfoViewModel))]
    public class PersonProfileFragment : ReactiveFragment<ProfileInfoViewModel>, INavigationItemHost
    {
        private VerticalStackView tabsHolder;
        private FrameLayout pageContainer;

        public NavigationItem NavigationItem { get; } = new();

        public override View CreateView()
        {
            // Fragment transactions find their container by id, so the container needs a generated
            // id.
            pageContainer = new FrameLayout(Context) { Id = View.GenerateViewId() };
            // The minimum height of 400 dp keeps the area open while a page loads.
            pageContainer.SetMinimumHeight(400.Dp().Px);
            return new VerticalStackView(Context)
            {
                Items = new View[]
                {
                    8.Dp().OfSpace(),
                    new VerticalStackView(Context).As(out tabsHolder),
                    pageContainer
                }
            };
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The tabs are known once the profile is loaded; the selector is built then, and each
            // chosen tab shows its page.
            ViewModel.ObserveProperty(x => x.IsLoaded, true)
                .Where(loaded => loaded)
                .Take(1)
                .ObserveOnMainThread()
                .Subscribe(_ =>
                {
                    // Both views are inserted at index 0: the selector first, then the actions
                    // above it, so the order is actions, tabs, page.
                    tabsHolder.InsertItem(
                        new HorizontalSelectionView(Context, 16.Dp())
                            .ApplyStyle(ActivityChartStyle.Default.Periods)
                            .BehaviorFor(ViewModel.Tabs)
                            .Apply(Subscriptions),
                        0);
                    tabsHolder.InsertItem(CreateActions(), 0);
                    ViewModel.Tabs.Value
                        .Where(tab => tab != null)
                        .Subscribe(tab => ShowPage(tab.Value))
                        .InScopeOf(Subscriptions);
                })
                .InScopeOf(Subscriptions);
        }

        /// <summary>
        /// Write to the member, follow the member's social media (when there are links) and open
        /// the member's website (when there is one).
        /// </summary>
        private View CreateActions()
        {
            var actions = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            // A hidden button is Gone, so it takes no room and the visible ones close up.
            void Add(string text, bool visible, Action click)
            {
                var button = new AppCompatButton(Context) { Text = text, Visibility = visible ? ViewStates.Visible : ViewStates.Gone };
                button.Click += (sender, e) => click();
                actions.AddView(button);
            }

            Add(Localizer.Localize("SendMessage"), true, () => ViewModel.EditMessage.Execute(ViewModel.Profile));
            Add(GetString(Resource.String.profile_follow), ViewModel.IsFollowButtonVisible, () => ViewModel.Follow.Execute(ViewModel.Profile));
            // The website is read from the profile at click time, not when the button is built.
            Add(GetString(Resource.String.profile_website), ViewModel.IsWebsiteButtonVisible, () => ViewModel.OpenUrl(ViewModel.Profile.UserProfileInfo.Website));
            return actions;
        }

        private void ShowPage(ProfileInfoViewModel.Tab tab)
        {
            // Each choice builds a new page fragment; a tab with no case here maps to null.
            AndroidX.Fragment.App.Fragment page = tab switch
            {
                ProfileInfoViewModel.Tab.Info => new PersonInfoFragment(),
                ProfileInfoViewModel.Tab.Publications => PersonPublicationsFragment.Create(),
                ProfileInfoViewModel.Tab.Comments => new PersonCommentsFragment(),
                ProfileInfoViewModel.Tab.Learn => new LearnInfoFragment(),
                ProfileInfoViewModel.Tab.Share => new ShareInfoFragment(),
                ProfileInfoViewModel.Tab.Care => new CareInfoFragment(),
                ProfileInfoViewModel.Tab.Edit => new EditorialActivityChartFragment(),
                _ => null
            };

            var transaction = ChildFragmentManager.BeginTransaction();
            var current = ChildFragmentManager.FindFragmentById(pageContainer.Id);
            // Replace drops whatever page was shown; with no page, the current one is removed so
            // no stale page remains.
            if (page != null)
            {
                transaction.Replace(pageContainer.Id, page);
            }
            else if (current != null)
            {
                transaction.Remove(current);
            }

            // Commit schedules the change; the fragment manager runs it later on the main thread.
            transaction.Commit();
        }
    }
}
