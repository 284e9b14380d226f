using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Impressions;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// A user's avatar: the view put into it shows the user's picture (optionally clipped to an
    /// oval), and it carries the impression attributes of the user it shows.
    /// </summary>
    public class FeaturedAvatarView : FrameLayout, IImpressionItem
    {
        private View avatar;

        public FeaturedAvatarView(Context context) : base(context)
        {
        }

        public FeaturedAvatarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ImpressionAttrsContainer Impression { get; } = new ImpressionAttrsContainer();

        public bool Oval { get; private set; }

        public void MakeOval()
        {
            Oval = true;
            ClipToOutline = true;
            OutlineProvider = ViewOutlineProvider.Background;
            var shape = new Android.Graphics.Drawables.GradientDrawable();
            shape.SetShape(Android.Graphics.Drawables.ShapeType.Oval);
            shape.SetColor(Color.Transparent);
            Background = shape;
        }

        /// <summary>
        /// Puts the view that shows the picture in place of the previous one.
        /// </summary>
        public void PutAvatar(View view)
        {
            if (avatar != null)
                RemoveView(avatar);
            avatar = view;
            AddView(view, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public void SetAvatar(string url, int userId)
        {
            Impression.ItemId = userId.ToString();
            Impression.ItemType = ((int)ItemType.User).ToString();
            if (avatar is ImageView image)
                Glide.With(this).Load(url).Into(image);
        }

        public bool IsVisible() => IsShown;

        public object GetData() => Impression.GetAttrs();
    }
}
