/*
 * Shows the references step of the new-case flow. Tabs list the active polls, a primary button
 * bound to NextButton sits at the bottom, and a full-screen loading view is shown while the view
 * model is in progress. The view model is not created here. It is taken from the parent
 * PostNewCaseFragment, so this fragment only works as a child of that fragment.
 */
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Helpers;
using System.Collections.Generic;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    public class ReferencesFragment : BaseViewModelFragmentWithoutCleanup<Core.Presentation.Cases.PostNewCase.ReferencesViewModel>
    {
        /// <summary>
        /// The polls area fills the parent's width and keeps a 64 dp bottom margin, leaving that
        /// strip free for the bottom button. The button has 16 dp side and bottom margins. The
        /// loading view is the last item in the list.
        /// </summary>
        public override View CreateView() =>
            new CompositeLayout(Context)
            {
                Items = new List<IComposition>
                {
                    new FullScreen
                    {
                        // One tab is made for each entry of ActivePolls. For each one, the Items
                        // factory gets that poll's view model and a subscription container s, and
                        // wraps a PollDetailsView in a ScrollLayout so long details can scroll
                        // within the tab.
                        Item = new DynamicTabsLayout<PollDetailsViewModel>(Context, Subscriptions)
                            {
                                HorizontalMargin = 16.Dp(),
                                Source = ViewModel.ActivePolls,
                                Items = (vm, s) =>
                                    new ScrollLayout(Context)
                                    {
                                        Item = new PollDetailsView(Context, vm, s) }
                            }
                            .WithFrame(x =>
                                x.WidthOfParent()
                                    .HeightOfSelf()
                                    .MarginBottom(64.Dp()))
                    },
                    new Bottom
                    {
                        HorizontalMargin = 16.Dp(),
                        BottomMargin = 16.Dp(),
                        Item = new AppCompatButton(Context)
                            .ApplyStyle(ButtonStyle.Primary)
                            .BindWith(ViewModel.NextButton, Subscriptions)
                    },
                    new FullScreen
                    {
                        Item = new FullScreenBlockWithTitleLoadingView(Context)
                            .ShowIfInProgress(ViewModel, Subscriptions)
                    }
                }
            };

        /// <summary>
        /// If the parent is not a PostNewCaseFragment, the as cast yields null and this line throws
        /// NullReferenceException. If References is not a ReferencesViewModel, the cast throws
        /// InvalidCastException.
        /// </summary>
        public override Core.Presentation.Cases.PostNewCase.ReferencesViewModel CreateModelInstance() => (Core.Presentation.Cases.PostNewCase.ReferencesViewModel)((ParentFragment as PostNewCaseFragment).ViewModel.References);
    }
}
