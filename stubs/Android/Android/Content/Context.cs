// Stand-in of Android for this project: android.content.Context, what views and screens run in:
// the app's resources, its services and its screens.
using Android.Content.Res;
using Android.Runtime;
using Android.Util;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";
        public const string ClipboardService = "clipboard";
        public const string ConnectivityService = "connectivity";
        public const string WindowService = "window";

        static readonly ClipboardManager clipboard = new();
        static readonly Android.Views.InputMethods.InputMethodManager inputMethodManager = new();

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual Resources Resources => Resources.System;

        public virtual Context ApplicationContext => Android.App.Application.Context;

        /// <summary>
        /// Every context gives the same fixed name, where a device gives the installed app's own
        /// package.
        /// </summary>
        public virtual string PackageName => "com.nornetix.droid";

        public virtual Android.Content.PM.PackageManager PackageManager => new Android.Content.PM.PackageManager(this);

        public virtual Resources.Theme Theme { get; } = new Resources.Theme();

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        /// <summary>
        /// Only the layout inflater, clipboard and input method services are given. Any other name,
        /// even the ConnectivityService and WindowService constants above, gives null where a
        /// device returns the service.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => name switch
        {
            LayoutInflaterService => Android.Views.LayoutInflater.From(this),
            ClipboardService => clipboard,
            InputMethodService => inputMethodManager,
            _ => null,
        };

        public virtual void StartActivity(Intent intent) => Android.App.Instrumentation.Current.ExecStartActivity(this, intent, -1);

        /// <summary>
        /// Only records the intent; no service is created or run.
        /// </summary>
        public virtual ComponentName StartService(Intent service)
        {
            Android.App.Instrumentation.Current.StartedIntents.Add(service);
            return service.Component;
        }

        // The app's folders, under the machine's temporary folder.
        static Java.IO.File Folder(params string[] parts)
        {
            var path = System.IO.Path.Combine(new[] { System.IO.Path.GetTempPath(), "android-stand-in" }.Concat(parts).ToArray());
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        public virtual Java.IO.File FilesDir => Folder(PackageName, "files");

        public virtual Java.IO.File CacheDir => Folder(PackageName, "cache");

        public virtual Java.IO.File ExternalCacheDir => Folder(PackageName, "external", "cache");

        public virtual Java.IO.File GetExternalFilesDir(string type) => type == null ? Folder(PackageName, "external", "files") : Folder(PackageName, "external", "files", type);

        public virtual Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();

        public virtual Android.OS.Looper MainLooper => Android.OS.Looper.MainLooper;

        public Android.Graphics.Color GetColor(int id) => Resources.GetColor(id);

        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id);

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => new TypedArray(Resources, set, attrs);

        /// <summary>
        /// defStyleAttr and defStyleRes, and resid below, are ignored; Android takes default values
        /// from them.
        /// </summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(Resources, set, attrs);

        public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(Resources, null, attrs);

        public TypedArray ObtainStyledAttributes(int resid, int[] attrs) => new TypedArray(Resources, null, attrs);
    }
}
