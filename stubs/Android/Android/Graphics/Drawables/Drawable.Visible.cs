// Stand-in of Android for this project: a Drawable's visibility (android.graphics.drawable.Drawable
// setVisible/isVisible); it is kept, nothing is drawn either way.
namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable
    {
        public bool IsVisible { get; private set; } = true;

        /// <summary>
        /// Returns whether the visibility changed.
        /// </summary>
        public virtual bool SetVisible(bool visible, bool restart)
        {
            var changed = IsVisible != visible;
            IsVisible = visible;
            return changed;
        }
    }
}
