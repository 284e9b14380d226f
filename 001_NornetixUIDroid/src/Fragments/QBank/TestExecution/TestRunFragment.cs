/*
 * Hosts a test run as a ViewPager2 of question pages driven by TestRunViewModel. OnViewCreated
 * binds the load state to the content view and calls Initialize when IsLoaded changes. It also
 * feeds the title and stopwatch into a TitleView and copies page changes into the view model. Once
 * loaded, Initialize sets the adapter and starting page and subscribes to the timer. When
 * questions may no longer be seen, or a tick fails the time-limit check, DisableTestExecution
 * moves to the page after the last question and locks swiping.
 */
using Android.OS;
using Android.Views;
using Nornetix.UI.Droid.Adapters.CreatePersonalTest;
using Nornetix.UI.Droid.Features.SmartLearning;
using Nornetix.UI.Droid.Fragments.Base;
using System;
using System.Linq;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Framework.Widget;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.UI.Droid.Extensions;
using AndroidX.ViewPager2.Widget;
using Nornetix.Core.Presentation;

namespace Nornetix.UI.Droid.Fragments.QBank.TestExecution
{
    [NavigatableFragment(typeof(TestRunViewModel), HostInActivity = true)]
    public class TestRunFragment : BaseViewModelFragment2<TestRunViewModel>, INavigationItemHost
    {
        /// <summary>
        /// Exposed through INavigationItemHost; its TitleView is filled in at the end of
        /// OnViewCreated.
        /// </summary>
        public NavigationItem NavigationItem { get; } = new NavigationItem();
        private TitleView titleView;
        private ViewGroup content;
        private ViewPager2 pager;
        private TestExecutionPagerAdapter adapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_test_run, container, false);

            titleView = new TitleView(Context);
            content = (ViewGroup)view;
            pager = view.FindViewById<ViewPager2>(Resource.Id.pager);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Bindings.Add(this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => content.ShowStateOf(ViewModel.Load)));
            // Initialize returns early while IsLoaded is false, so only a true value sets up the
            // pager.
            Bindings.Add(this.SetBinding(() => ViewModel.IsLoaded).WhenSourceChanges(Initialize));

            titleView.Bind(ViewModel.ObserveProperty(m => m.Title), ViewModel.ObserveProperty(m => m.Stopwatch))
                .InScopeOf(ViewScope);

            pager.RegisterOnPageChangeCallback(new OnPageChangeCallback
            {
                PageSelected = position =>
                {
                    // Position Questions.Count is the page past the last question, the one
                    // DisableTestExecution moves to. With 10 questions, pages 0–9 update
                    // LastSeenQuestionIndex and page 10 only updates CurrentPage.
                    if (position != ViewModel.Test.Questions.Count)
                    {
                        ViewModel.Test.LastSeenQuestionIndex = position;
                    }
                    ViewModel.CurrentPage = position;
                }
            });


            NavigationItem.TitleView = titleView;
        }

        public override void OnDestroyView()
        {
            // Removes the handler Initialize added, so later ticks no longer reach this fragment's
            // pager.
            ViewModel.Timer.Tick -= Timer_Tick;

            base.OnDestroyView();
        }

        private void Initialize()
        {
            if (!ViewModel.IsLoaded)
            {
                return;
            }

            ViewModel.CurrentPage = ViewModel.ResolveCurrentPage();
            ViewModel.Timer.Tick += Timer_Tick;

            adapter = new TestExecutionPagerAdapter(this, ViewModel);
            pager.Adapter = adapter;
            // Keeps two pages on each side of the current one alive.
            pager.OffscreenPageLimit = 2;

            // Jumps to the resolved page without animation.
            pager.SetCurrentItem(ViewModel.CurrentPage, false);

            if (!ViewModel.Test.AllowedToSeeQuestions())
            {
                DisableTestExecution();
            }
        }

        private void Timer_Tick(TimeSpan obj)
        {
            if (!ViewModel.Test.VerifyTimeLimit())
            {
                // The pager is changed on the UI thread through the activity.
                Activity.RunOnUiThread(DisableTestExecution);
            }
        }

        private void DisableTestExecution()
        {
            // Index Questions.Count is the page after the last question.
            pager.SetCurrentItem(ViewModel.Test.Questions.Count, true);
            // Blocks user swipes; programmatic SetCurrentItem calls still work.
            pager.UserInputEnabled = false;
        }
    }
}
