/*
 * Hosts the new-case wizard: a step list across the top and a horizontal ViewPager2 below, whose
 * pages are step fragments made by StepsAdapter. The view model drives navigation. Swiping is
 * disabled, and the pager moves to whichever step ViewModel.Current emits. The adapter hosts pages
 * as children of this fragment, which is what lets each step fragment read its view model through
 * ParentFragment. A Busy signal shows a blocking loader over the whole root.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using AndroidX.ViewPager2.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Controls.ListOfSteps;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Services.KeepModelAlive;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    [NavigatableFragment(typeof(PostNewCaseViewModel), HostInActivity = true)]
    [KeepModelAlive]
    public class PostNewCaseFragment : BaseViewModelFragment2<PostNewCaseViewModel>, INavigationItemHost
    {
        /// <summary>
        /// Created once with the fragment and exposed through INavigationItemHost.
        /// </summary>
        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // A white root that positions the step list and the pager relative to each other.
            var root = new RelativeLayout(Context)
            {
                Background = new ColorDrawable(Android.Graphics.Color.White),
            };

            // The list's height is set from its own EstimatedHeight rather than measured from its
            // content.
            var list = new ListOfStepsView<IStepViewModel>(Context, ViewModel, Subscriptions, null, 87f);
            list.AddInto(root, a => a.WidthOfParent().Height(list.EstimatedHeight));

            // The page limit of 6 on each side of the current page is at least the number of step
            // types CreateFragmentBy handles. With no more steps than that, off-screen step
            // fragments are kept instead of being recreated. Because user input is off, pages
            // change only through SetCurrentItem below.
            var pager = new ViewPager2(Context)
            {
                Id = 2131362037,
                OffscreenPageLimit = 6,
                Orientation = ViewPager2.OrientationHorizontal,
                UserInputEnabled = false,
                SaveEnabled = true,
                SaveFromParentEnabled = true,
                Adapter = new StepsAdapter(this, ViewModel)
            };
            // The pager sits under the step list and stretches down to the bottom of the root.
            pager.AddInto(root, a => a.WidthOfParent().HeightOfSelf().Below(list).AtBottomOfParent());

            // Maps each emitted step to its index in Steps, falling back to page 0 when
            // IndexOfOrDefault yields null. For example, when the third step is emitted, the pager
            // moves with animation to page 2.
            ViewModel.Current
                .Subscribe(vm => pager.SetCurrentItem(ViewModel.Steps.IndexOfOrDefault(x => x == vm) ?? 0, true))
                .InScopeOf(Subscriptions);

            // The loader is created through the factory when shown, and InScopeOf ends the Busy
            // subscription with the fragment's other subscriptions.
            ViewModel.Busy
                .ShowLoader(root, () => new FullScreenBlockWithTitleLoadingView(Context))
                .InScopeOf(Subscriptions);

            return root;
        }

        /// <summary>
        /// Built with the host fragment, so FragmentStateAdapter adds pages to that fragment's
        /// child fragment manager.
        /// </summary>
        public class StepsAdapter : AndroidX.ViewPager2.Adapter.FragmentStateAdapter
        {
            private readonly PostNewCaseViewModel viewModel;

            public StepsAdapter(AndroidX.Fragment.App.Fragment fragment, PostNewCaseViewModel viewModel)
                : base(fragment)
            {
                this.viewModel = viewModel;
            }

            /// <summary>
            /// Counts Steps again on every call, so the page count follows the view model's current
            /// sequence.
            /// </summary>
            public override int ItemCount => viewModel.Steps.Count();

            public override AndroidX.Fragment.App.Fragment CreateFragment(int position)
            {
                // ElementAt throws ArgumentOutOfRangeException if position is beyond the steps.
                var vm = viewModel.Steps.ElementAt(position);

                return CreateFragmentBy(vm);
            }

            /// <summary>
            /// A new fragment every time its step is requested, one per page. Throws for any step
            /// view model with no case below; a new step type needs a fragment here.
            /// </summary>
            public AndroidX.Fragment.App.Fragment CreateFragmentBy(IStepViewModel viewModel)
            {
                // Chooses by the runtime type of the step view model. Each page fragment then
                // fetches its own view model from this host rather than taking the matched
                // instance.
                return viewModel switch
                {
                    AttachmentsViewModel _ => new AttachmentsFragment(),
                    PatientInfoViewModel _ => new PatientInfoFragment(),
                    PollsViewModel _ => new PollsFragment(),
                    PostViewModel _ => new PostFragment(),
                    ReferencesViewModel _ => new ReferencesFragment(),
                    ShareViewModel _ => new ShareFragment(),
                    _ => throw new RalvatiaException("no matches"),
                };
            }
        }
    }
}
