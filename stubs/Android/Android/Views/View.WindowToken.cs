// Stand-in of Android for this project: View.WindowToken, the token of the window a view is attached
// to; the stand-in has no window manager, so there is none (null).
namespace Android.Views
{
    public partial class View
    {
        public Android.OS.IBinder WindowToken => null;
    }
}
