// Stand-in of Android for this project: androidx.core.content's ContextCompat and IntentCompat.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);

        public static ColorStateList GetColorStateList(Context context, int id) => ColorStateList.ValueOf(context.Resources.GetColor(id));

        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);

        /// <summary>
        /// Always reports Granted, whatever the permission; the library returns the actual grant
        /// state.
        /// </summary>
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => Android.Content.PM.Permission.Granted;

        public static void StartForegroundService(Context context, Intent intent) => context.StartService(intent);
    }

    public static class IntentCompat
    {
        public static Java.Lang.Object GetParcelableExtra(Intent @in, string name, Java.Lang.Class clazz)
            => @in.GetParcelableExtra(name) is var value && clazz.IsInstance(value) ? value : null;
    }
}
