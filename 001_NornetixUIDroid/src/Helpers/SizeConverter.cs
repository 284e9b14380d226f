using Android.App;

namespace Nornetix.UI.Droid.Helpers
{
    /// <summary>
    /// Density-independent points to pixels, at the screen's density.
    /// </summary>
    public static class SizeConverter
    {
        public static int DpToPx(float dp) => (int)(dp * Application.Context.Resources.DisplayMetrics.Density + 0.5f);
    }
}
