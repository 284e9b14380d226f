/*
 * Gives a view an oval shape: a BackgroundDrawable background is switched to round, and otherwise,
 * on API 21 or later, the view is clipped to an oval outline.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Extensions
{
    public static class ViewOutlineExtensions
    {
        public static T MakeOval<T>(this T view) where T : View
        {
            if (view.Background is BackgroundDrawable backgroundDrawable)
            {
                backgroundDrawable.Round = true;
                // Redraws so the round setting shows at once.
                backgroundDrawable.InvalidateSelf();
            }
            else if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                view.OutlineProvider = new OvalOutlineProvider();
                view.ClipToOutline = true;
            }

            // Views matching neither case come back unchanged; returning the view allows chaining.
            return view;
        }



        private class OvalOutlineProvider : ViewOutlineProvider
        {
            public override void GetOutline(View view, Outline outline)
            {
                // Width and height are read on each call.
                outline.SetOval(0, 0, view.Width, view.Height);
            }
        }
    }
}
