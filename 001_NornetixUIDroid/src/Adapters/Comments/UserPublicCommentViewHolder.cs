/*
 * Binds one public comment by a user into its row: the author's name, case id, formatted date,
 * avatar and body. The constructor makes the body respond to link taps through LinkMovementMethod.
 * It also installs a custom spannable factory, which is used when UpdateData sets the formatted
 * body with BufferType.Spannable.
 */
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Helpers;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Adapters.Comments
{
    public class UserPublicCommentViewHolder : Java.Lang.Object
    {
        private readonly Context _context;

        private View MainView;
        private ImageView Photo;
        private TextView CommentorName;
        private TextView CommentCase;
        private TextView CommentDate;
        private TextView CommentBody;

        public UserPublicCommentViewHolder(View view)
        {
            _context = view.Context;
            this.MainView = view.FindViewById<LinearLayout>(Resource.Id.MainContent);
            this.CommentorName = view.FindViewById<TextView>(Resource.Id.CommentorName);
            this.Photo = view.FindViewById<ImageView>(Resource.Id.Photo);
            this.CommentDate = view.FindViewById<TextView>(Resource.Id.CommentDateTextView);
            this.CommentCase = view.FindViewById<TextView>(Resource.Id.caseTextView);
            this.CommentBody = view.FindViewById<TextView>(Resource.Id.CommentBody);
            this.CommentBody.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            this.CommentBody.SetSpannableFactory(Nornetix.UI.Droid.Framework.Text.NoCopySpannableFactory.NoCopyInstance);
        }

        public void UpdateData(UserPublicComment comment)
        {
            string convertedDate = comment.Date.DateTimeString();
            // First and last names are joined by a space; a missing part leaves only the other
            // name and the space.
            this.CommentorName.Text = $"{comment.UserFirstName} {comment.UserLastName}";
            this.CommentCase.Text = comment.CaseId;
            this.CommentDate.Text = convertedDate;
            this.Photo.DisplayUserAvatar(comment.ProfilePicture);

            // The body is formatted with the holder's context, and the Spannable buffer type keeps
            // the link spans clickable.
            this.CommentBody.SetText(
                TextFormattingUtil.GetMessageFormatted(this._context, comment.Text),
                TextView.BufferType.Spannable
            );
        }
    }
}
