/*
 * Binds one attendee's UserInfo to a list row. Initialize looks up the row's views once and gives
 * the photo an oval avatar backed by a center-cropped grey image view. UpdateData fills name,
 * specialty, city and avatar and remembers the model, so IsThisIsCurrentModel can tell callers
 * which instance the row shows. Initialize must run before UpdateData, which writes to the views
 * it finds.
 */
using Nornetix.Core.Data.Analytics;
using Nornetix.Core.Data.Users;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Features.Events.Attendees
{
    public class AttendeeViewHolder : Java.Lang.Object, IViewHolder<UserInfo>
    {
        private UserInfo _currentModel;

        public FeaturedAvatarView ProfilePhoto { get; private set; }

        public TextView Name { get; private set; }

        public TextView Specialty { get; private set; }

        public TextView City { get; private set; }

        public void Initialize(View view)
        {
            ProfilePhoto = view.FindViewById<FeaturedAvatarView>(Resource.Id.profilePhoto);
            ProfilePhoto.Impression.Location = TargetLocationTypeEnum.UserProfilePage.IntStr();
            ProfilePhoto.MakeOval();
            var avatar = new AndroidX.AppCompat.Widget.AppCompatImageView(view.Context);
            avatar.SetScaleType(Android.Widget.ImageView.ScaleType.CenterCrop);
            avatar.SetBackgroundColor(Android.Graphics.Color.ParseColor("#d9d9d9"));
            ProfilePhoto.PutAvatar(avatar);

            Name = view.FindViewById<TextView>(Resource.Id.name);
            Specialty = view.FindViewById<TextView>(Resource.Id.specialty);
            City = view.FindViewById<TextView>(Resource.Id.city);
        }

        public void UpdateData(UserInfo model)
        {
            _currentModel = model;
            Name.Text = model.GetNameWithTitle();
            Specialty.Text = model.Specialty;
            City.Text = model.City;
            // Convert.ToInt32 throws if Id falls outside the Int32 range.
            ProfilePhoto.SetAvatar(model.ProfilePicture, System.Convert.ToInt32(model.Id));
        }

        public bool IsThisIsCurrentModel(UserInfo model)
        {
            // Compares by reference, so an equal but distinct UserInfo instance yields false.
            return ReferenceEquals(_currentModel, model);
        }
    }
}
