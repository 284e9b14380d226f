/*
 * Hosts a multi-step learning-goals flow inside a white RelativeLayout. Once the view model
 * reports it is loaded, a step list is placed across the top and a ViewPager2 fills the space
 * below it, showing one fragment per step. The pager never responds to swipes; it moves only when
 * the view model's Current step changes. Bindings set up in OnViewCreated tie the load state, the
 * busy flag and the loaded flag to the view, and each time the loaded flag holds, both the step
 * list and the pager are rebuilt.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.ViewPager2.Widget;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Controls.ListOfSteps;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Common;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using System.Linq;

namespace Nornetix.UI.Droid.Features.LearningGoals
{
    [NavigatableFragment(typeof(LearningGoalsViewModel), HostInActivity = true)]
    public class LearningGoalsFragment : BaseViewModelFragment2<LearningGoalsViewModel>, INavigationItemHost
    {
        private RelativeLayout? root;
        private ListOfStepsView<IStepItemViewModel>? listOfSteps;
        private ViewPager2? pager;

        /// <summary>
        /// Built once in OnCreate with no right button, the tint colour as background and the view
        /// model's title.
        /// </summary>
        public NavigationItem NavigationItem { get; private set; }

        public override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.NavigationItem = new NavigationItem() { 
                WithoutRightButton = true, 
                BackgrounColor = new Color(ContextCompat.GetColor(this.Context, Resource.Color.tint_colour)),
                Title = ViewModel.Title,
            };
        }

        public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            this.root = new RelativeLayout(this.Context);
            root.Background = new ColorDrawable(Color.White);
            return root;
        }

        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Three bindings: load state drives the loading/error display (Waiting when the source
            // is missing or null), IsLoaded triggers Bind, and IsBusy toggles the busy overlay.
            Bindings.Add(
                this.SetBinding(
                    () => ViewModel.Load.State,
                    fallbackValue: AsyncOperationState.Waiting,
                    targetNullValue: AsyncOperationState.Waiting)
                .WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),

                    this.SetBinding(() => ViewModel.IsLoaded)
                .WhenSourceChanges(this.Bind),

                this.SetBinding(() => ViewModel.IsBusy)
                .WhenSourceChanges(this.SetViewAsBusy)
                );
        }

        private void Bind()
        {
            // Bind runs on every IsLoaded change, so a change to false must leave the current
            // views untouched.
            if (!ViewModel.IsLoaded)
                return;

            var needToShowNextScreenAferAddingSteps = false;

            // An existing step list means this is a rebuild: the old list and pager are detached,
            // and after the new ones are in place the flow advances one step.
            if (this.listOfSteps != null)
            {
                pager.RemoveFromParent();
                this.listOfSteps.RemoveFromParent();

                needToShowNextScreenAferAddingSteps = true;
            }

            // The step list is added first so the pager below can be positioned relative to it.
            this.listOfSteps = new ListOfStepsView<IStepItemViewModel>(this.Context, this.ViewModel, this.Subscriptions);
            listOfSteps.AddInto(root, x => x.WidthOfParent().Height(listOfSteps.EstimatedHeight));

            this.pager = new ViewPager2(Context);
            pager.Orientation = ViewPager2.OrientationHorizontal;
            // Swiping is disabled and the pager's state is excluded from saving and restoring, so
            // only the view model decides which page shows.
            pager.UserInputEnabled = false;
            pager.SaveEnabled = false;
            pager.SaveFromParentEnabled = false;
            pager.Adapter = new StepsAdapter(this, ViewModel).BindLifecycleTo(Subscriptions);
            pager.AddInto(root, x => x.WidthOfParent().HeightOfSelf().Below(listOfSteps).AtBottomOfParent());
            ViewModel.Current
                .ObserveOnMainThread()
                .Subscribe(vm => 
                {
                    // The pager index is found by matching the step's Description.Subtitle; if no
                    // step matches, the pager falls back to the first page, index 0.
                    var index = ViewModel.Steps
                    .IndexOfOrDefault(x => x.Description.Subtitle == vm.Description.Subtitle); 
                    // The second argument makes the move a smooth scroll rather than a jump.
                    pager.SetCurrentItem(index ?? 0, true); 
                })
                .InScopeOf(this.Subscriptions);

            if (needToShowNextScreenAferAddingSteps)
            {
                ViewModel.Next();
            }
        }

        private void SetViewAsBusy()
        {
            View.SetBusy(ViewModel.IsBusy);
        }

        /// <summary>
        /// Feeds the pager one fragment per step view model, choosing the fragment class from the
        /// step view model's runtime type.
        /// </summary>
        public class StepsAdapter : FragmentStateAdapter
        {
            private readonly LearningGoalsViewModel viewModel;

            private LearningGoalsCurrentFocusFragment? currentFocus;
            private LearningGoalsRigorFragment? rigor;
            private LearningGoalsOrderFragment? order;
            private LearningGoalsReinforcementFragment? reinforcement;

            public StepsAdapter(Fragment fragment, LearningGoalsViewModel viewModel) : base(fragment) 
            { 
                this.viewModel = viewModel;
            }

            /// <summary>
            /// Counts the steps on each call, so the page count follows the view model's current
            /// Steps sequence.
            /// </summary>
            public override int ItemCount => this.viewModel.Steps.Count();

            public override Fragment CreateFragment(int position)
            {
                var vm = this.viewModel.Steps.ElementAt(position);
                return CreateFragmentBy(vm);
            }

            /// <summary>
            /// Each step type is backed by at most one fragment: the first request creates it and
            /// later requests for the same type return that cached instance.
            /// </summary>
            public Fragment CreateFragmentBy(IStepItemViewModel viewModel)
            {
                switch(viewModel)
                {
                    case LearningGoalsCurrentFocusViewModel:
                        return currentFocus ?? (currentFocus = new LearningGoalsCurrentFocusFragment());
                    case LearningGoalsRigorViewModel:
                        return rigor ?? (rigor = new LearningGoalsRigorFragment());
                    case LearningGoalsOrderViewModel:
                        return order ?? (order = new LearningGoalsOrderFragment());
                    case LearningGoalsReinforcementViewModel:
                        return reinforcement ?? (reinforcement = new LearningGoalsReinforcementFragment());
                    default:
                        // Any step type other than the four listed has no fragment and fails here.
                        throw new RalvatiaException("no matches");
                }
            }

            /// <summary>
            /// Before the adapter is disposed, every step view model is destroyed, so the steps
            /// cannot be reused after this adapter goes away.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                foreach (var item in this.viewModel.Steps)
                {
                    item.CastTo<Core.Presentation.ViewModel>().Destroy();
                }
                base.Dispose(disposing);
            }
        }
    }
}
