// Stand-in of Android for this project: android.view.View.generateViewId, fresh ids for views
// made in code, above the range aapt gives to resources' ids.
namespace Android.Views
{
    public partial class View
    {
        static int nextGeneratedId = 1;

        public static int GenerateViewId() => System.Threading.Interlocked.Increment(ref nextGeneratedId);
    }
}
