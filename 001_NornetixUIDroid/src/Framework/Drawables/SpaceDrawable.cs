/*
 * Takes up room without drawing anything: it reports a settable intrinsic width and height and
 * ignores alpha and color filters. The factories set the unused dimension to -1, which Drawable
 * treats as having no intrinsic size in that direction. For example, Vertical(8) gives a spacer 8
 * pixels wide with no height of its own.
 */
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Nornetix.UI.Droid.Framework.Drawables
{
    public class SpaceDrawable : Drawable
    {
        private int intrinsicWidth;
        private int intrinsicHeight;

        public SpaceDrawable(int width, int height)
        {
            this.intrinsicWidth = width;
            this.intrinsicHeight = height;
        }

        public override void Draw(Canvas canvas)
        {
            // Empty - no drawing needed for space
        }

        public override void SetAlpha(int alpha)
        {
            // Empty - alpha doesn't affect space
        }

        public override void SetColorFilter(ColorFilter? colorFilter)
        {
            // Empty - color filters don't affect space
        }

        /// <summary>
        /// Translucent tells the framework that this drawable does not fully cover what lies
        /// beneath it.
        /// </summary>
        public override int Opacity => (int)Format.Translucent;

        public override int IntrinsicWidth => intrinsicWidth;

        public override int IntrinsicHeight => intrinsicHeight;

        public void SetIntrinsicWidth(int width)
        {
            this.intrinsicWidth = width;
        }

        public void SetIntrinsicHeight(int height)
        {
            this.intrinsicHeight = height;
        }

        public static SpaceDrawable Vertical(int width)
        {
            return new SpaceDrawable(width, -1);
        }

        public static SpaceDrawable Horizontal(int height)
        {
            return new SpaceDrawable(-1, height);
        }
    }
}
