// Stand-in of Android for this project: android.view.ViewOutlineProvider, the outline a view clips to.
using Android.Graphics;

namespace Android.Views
{
    public abstract class ViewOutlineProvider : Java.Lang.Object
    {
        public static ViewOutlineProvider Background { get; } = new BoundsProvider();

        public static ViewOutlineProvider Bounds { get; } = new BoundsProvider();

        public abstract void GetOutline(View view, Outline outline);

        sealed class BoundsProvider : ViewOutlineProvider
        {
            public override void GetOutline(View view, Outline outline) => outline.SetRect(0, 0, view.Width, view.Height);
        }
    }
}
