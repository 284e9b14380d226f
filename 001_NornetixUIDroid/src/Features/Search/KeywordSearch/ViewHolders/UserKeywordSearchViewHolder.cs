/*
 * Binds a user hit to a card showing full name, specialty, position, a white-tinted user icon, and
 * a profile picture loaded from its URL. Initialize does not call base.Initialize; it only stores
 * the item view and looks up its own views.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Searching;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.ViewHolders
{
    public class UserKeywordSearchViewHolder : BaseKeywordSearchViewHolder
    {
        private ImageView _profilePicture;
        private ImageView _userIcon;
        private TextView _name;
        private TextView _specialty;
        private TextView _position;

        public UserKeywordSearchViewHolder(Android.Content.Context context)
        {
            _context = context;
        }

        public override void Initialize(View view)
        {
            _itemView = view;

            _name = view.FindViewById<TextView>(Resource.Id.Name);
            _specialty = view.FindViewById<TextView>(Resource.Id.Specialty);
            _position = view.FindViewById<TextView>(Resource.Id.Practicing_As);
            _profilePicture = view.FindViewById<ImageView>(Resource.Id.ProfilePicture);
            _userIcon = view.FindViewById<ImageView>(Resource.Id.UserIcon);
        }

        public override bool IsThisIsCurrentModel(KeywordSearchHit model)
        {
            return _currentModel == model;
        }

        public override void UpdateData(KeywordSearchHit model)
        {
            base.UpdateData(model);
            var userInfo = model.UserHit;

            // C# concatenation turns a null part into an empty string. For example, "Ann" with a
            // null LastName gives "Ann " with a trailing space.
            _name.Text = userInfo.FirstName + " " + userInfo.LastName;
            _specialty.Text = userInfo.Specialty;
            _position.Text = userInfo.Position;

            // The filter stays on the ImageView across image changes, so it also applies to the
            // resource set next.
            _userIcon.SetColorFilter(Color.White);
            _userIcon.SetImageResource(Resource.Drawable.user_icon);

            // No picture clears the previous image on a recycled view.
            if (!string.IsNullOrEmpty(userInfo.ProfilePicture))
            {
                _profilePicture.GetImageBitmapFromUrl(userInfo.ProfilePicture);
            }
            else
            {
                _profilePicture.SetImageDrawable(null);
            }
        }
    }
}
