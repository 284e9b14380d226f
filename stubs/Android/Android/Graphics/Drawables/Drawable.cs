// Stand-in of Android for this project: android.graphics.drawable.Drawable, something a view
// shows; it keeps its bounds, alpha, tint and state. Nothing is drawn.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; set; } = new Rect();

        public virtual int Alpha { get; set; } = 255;

        public virtual int IntrinsicWidth => -1;

        public virtual int IntrinsicHeight => -1;

        public virtual int Opacity => (int)Format.Translucent;

        public ColorFilter ColorFilter { get; private set; }

        public ColorStateList TintList { get; private set; }

        public int[] State { get; private set; } = new int[0];

        public int Level { get; private set; }

        public void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);

        public virtual void Draw(Canvas canvas)
        {
        }

        public virtual void SetAlpha(int alpha) => Alpha = alpha;

        public virtual void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => SetColorFilter(new PorterDuffColorFilter(color, mode));

        public void ClearColorFilter() => SetColorFilter(null);

        public virtual void SetTint(int tintColor) => SetTintList(ColorStateList.ValueOf(new Color(tintColor)));

        public virtual void SetTintList(ColorStateList tint) => TintList = tint;

        /// <summary>
        /// On Android, SetState returns true only when the state differs and onStateChange reports
        /// a change, which the base class never does. This stub always stores the value and returns
        /// true, and so does SetLevel.
        /// </summary>
        public virtual bool SetState(int[] stateSet)
        {
            State = stateSet;
            return true;
        }

        public bool SetLevel(int level)
        {
            Level = level;
            return true;
        }

        public virtual Drawable Mutate() => this;

        public virtual void InvalidateSelf()
        {
        }
    }
}
