/*
 * Holds the three child views of one CME list row, found once in the constructor, and fills them
 * from a group summary on each bind. The action image shows a start button in an active list or a
 * download icon when the group has a certificate. Otherwise it is hidden.
 */
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Groups;

namespace Nornetix.UI.Droid.Adapters.CME
{
    public class CmeItemViewHolder : Java.Lang.Object
    {
        private readonly TextView completedCmeLabel;
        private readonly TextView cmeActionLabel;
        private readonly ImageView cmeActionImage;

        public CmeItemViewHolder(View view)
        {
            completedCmeLabel = view.FindViewById<TextView>(Resource.Id.completedCmeLabel);
            cmeActionImage = view.FindViewById<ImageView>(Resource.Id.cmeActionImage);
            cmeActionLabel = view.FindViewById<TextView>(Resource.Id.cmeActionLabel);
        }

        public void UpdateData(CmeGroupShortInfo info, bool isActive)
        {
            completedCmeLabel.Text = info.GroupName;

            // Active takes precedence over the certificate check, so an active row whose group has
            // a certificate still shows the start button.
            if (isActive)
            {
                cmeActionImage.SetImageResource(Resource.Drawable.learn_to_play_start_btn);
                cmeActionImage.Visibility = ViewStates.Visible;
            }
            else if (info.HaveCertificate)
            {
                cmeActionImage.SetImageResource(Resource.Drawable.mb_download);
                cmeActionImage.Visibility = ViewStates.Visible;
            }
            else
            {
                cmeActionImage.Visibility = ViewStates.Gone;
            }

            cmeActionLabel.Text = info.NextStepTitle;
        }
    }
}
