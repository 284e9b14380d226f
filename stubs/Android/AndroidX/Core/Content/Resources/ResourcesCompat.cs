// Stand-in of Android for this project: androidx.core.content.res.ResourcesCompat.
using Android.Content;

namespace AndroidX.Core.Content.Resources
{
    public static class ResourcesCompat
    {
        /// <summary>
        /// Uses the entry name as a family; the library loads the font.
        /// </summary>
        public static Android.Graphics.Typeface GetFont(Context context, int id)
            => Android.Graphics.Typeface.Create(context.Resources.GetResourceEntryName(id), Android.Graphics.TypefaceStyle.Normal);

        public static int GetColor(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme) => res.GetColor(id);

        public static Android.Graphics.Drawables.Drawable GetDrawable(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme) => res.GetDrawable(id);
    }
}
