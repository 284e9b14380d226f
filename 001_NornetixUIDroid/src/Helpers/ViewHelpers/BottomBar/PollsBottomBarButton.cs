/*
 * Shows a poll's vote state on a bottom-bar button. The constructor finds the button's image view,
 * and SetVotedStatus either shows that image with the response count or hides it behind a "VOTE"
 * label.
 */
using Android.Views;
using Android.Widget;
using System;

namespace Nornetix.UI.Droid.Helpers.ViewHelpers.BottomBar
{
    public class PollsBottomBarButton : BottomBarButton
    {
        private ImageView buttonImage;

        public PollsBottomBarButton(ViewGroup button, TextView countView, Action refreshToolBarAction) : base(button, countView, refreshToolBarAction)
        {
            this.buttonImage = button.FindViewById<ImageView>(Resource.Id.polls_question_button_image);
        }

        public void SetVotedStatus(bool voted, int responses = 0)
        {
            if (voted)
            {
                buttonImage.Visibility = ViewStates.Visible;
                countTextView.Text = responses.ToString();
            }
            else
            {
                // Gone rather than Invisible, so the image takes no layout space while the user
                // has not voted.
                buttonImage.Visibility = ViewStates.Gone;
                countTextView.Text = "VOTE";
            }
        }

    }
}
