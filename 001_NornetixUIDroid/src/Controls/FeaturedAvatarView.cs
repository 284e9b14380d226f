using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Impressions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// A person's avatar: the avatar view put into it, the person's picture loaded into it, and the
    /// impression attributes (the person shown, where) for analytics.
    /// </summary>
    public class FeaturedAvatarView : FrameLayout
    {
        private View avatar;

        protected FeaturedAvatarView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FeaturedAvatarView(Context context) : base(context)
        {
        }

        public FeaturedAvatarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ImpressionAttrsContainer Impression { get; } = new ImpressionAttrsContainer();

        /// <summary>
        /// Replaces the avatar view, filling this view.
        /// </summary>
        public void PutAvatar(View view)
        {
            if (avatar != null)
                RemoveView(avatar);
            avatar = view;
            AddView(view, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        /// <summary>
        /// Loads the picture into the avatar (when it is an image view) and records the person as
        /// the impression's item.
        /// </summary>
        public void SetAvatar(string pictureUrl, int userId)
        {
            Impression.ItemId = userId.ToString();
            Impression.ItemType = ((int)ItemType.User).ToString();
            if (avatar is ImageView image && !string.IsNullOrEmpty(pictureUrl))
                image.GetImageBitmapFromUrl(pictureUrl);
        }
    }
}
