/*
 * Hosts one poll in a full-size FrameLayout. Once the poll has loaded, it puts either the unvoted
 * or the voted child fragment into that frame. Bindings show the load state on the view and react
 * to IsLoaded. OnSaveInstanceState stores the poll id, which RecreateViewModelFromState uses to
 * get the view model again from ViewModelFactory.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.Extensions;
using System;

namespace Nornetix.UI.Droid.Fragments.Case.Polls
{
    public class CasePollPageFragment : NotPayloadedViewModelFragment<PollViewModel>
    {
        /// <summary>
        /// Bundle key shared by OnSaveInstanceState and RecreateViewModelFromState.
        /// </summary>
        private const string IdKey = "id";

        public CasePollPageFragment()
        {
        }

        public CasePollPageFragment(PollViewModel viewModel) : base(viewModel)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The frame's id, main_container, is the target that InitializeCurrentPollState
            // replaces its child into.
            return new FrameLayout(Context) { Id = Resource.Id.main_container, LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Bindings.Add(this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
            // Runs whenever IsLoaded changes; the method acts only when it is true.
            Bindings.Add(this.SetBinding(() => ViewModel.IsLoaded).WhenSourceChanges(InitializeCurrentPollState));
        }

        private void InitializeCurrentPollState()
        {
            if (ViewModel.IsLoaded)
            {
                var fragment = GetCurrentPollFragment();
                // Replace rather than Add, so a later reload swaps the child instead of stacking a
                // second one.
                ChildFragmentManager
                    .BeginTransaction()
                    .Replace(Resource.Id.main_container, fragment)
                    .Commit();
            }
        }

        private Fragment GetCurrentPollFragment()
        {
            // An unvoted poll gets the voting screen; a voted poll gets the results screen.
            if (!ViewModel.IsVoted)
            {
                return new CasePollUnVotedFragment(ViewModel);
            }

            return new CasePollVotedFragment(ViewModel);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutString(IdKey, ViewModel.Id);

            base.OnSaveInstanceState(outState);
        }

        protected override void RecreateViewModelFromState(Bundle savedInstanceState)
        {
            ViewModel = ViewModelFactory.Instance.Poll(savedInstanceState.GetString(IdKey));
        }
    }
}
