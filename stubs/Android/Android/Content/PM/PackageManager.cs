// Stand-in of Android for this project: android.content.pm.PackageManager. The app's own package
// is launched by its launcher intent (MAIN, LAUNCHER); other packages are not installed.
namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        readonly Context context;

        internal PackageManager(Context context) => this.context = context;

        public Intent GetLaunchIntentForPackage(string packageName)
            => packageName == context.PackageName ? new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher) : null;
    }
}
