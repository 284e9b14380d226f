/*
 * Shows a paged list of users and passes a tap on a row to the attendees view model's
 * ShowAttendeeInfo command. The view model comes from outside through SetViewModel, and it has to
 * be set before any row is tapped, because the click handler uses it directly.
 */
using Android.OS;
using Android.Views;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Events;
using Nornetix.UI.Droid.Fragments;

namespace Nornetix.UI.Droid.Features.Events.Attendees
{
    public class AttendeesCollectionFragment : InfiniteCollectionFragment<UserInfo, AttendeeViewHolder>
    {
        #region Private Fields

        AttendeesViewModel viewModel;

        #endregion

        protected override int ItemLayoutId => Resource.Layout.Attendee_ListItem;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The handler is removed before it is added, so creating the view again for the same
            // fragment still leaves exactly one subscription and a tap runs the command once.
            UnbindEvents();

            BindEvents();

            return base.OnCreateView(inflater, container, savedInstanceState);
        }


        private void BindEvents()
        {
            ItemClickAction += OnItemClickAction;
        }

        private void UnbindEvents()
        {
            ItemClickAction -= OnItemClickAction;
        }

        #region Event Handlers

        /// <summary>
        /// On Item click action.
        /// </summary>
        /// <param name="user">User.</param>
        private void OnItemClickAction(UserInfo user)
        {
            viewModel.ShowAttendeeInfo.Execute(user);
        }

        #endregion

        /// <summary>
        /// Set the View Model for the Fragment.
        /// </summary>
        /// <param name="viewModel">View model.</param>
        public void SetViewModel(AttendeesViewModel viewModel)
        {
            this.viewModel = viewModel;
        }
    }
}
