// Stand-in of Android for this project: View.FitsSystemWindows, kept as set (no system bars here).
namespace Android.Views
{
    public partial class View
    {
        public bool FitsSystemWindows { get; set; }

        public void SetFitsSystemWindows(bool fitSystemWindows) => FitsSystemWindows = fitSystemWindows;
    }
}
