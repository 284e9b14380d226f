// Stand-in of Android for this project: a view's visibility (View.VISIBLE, INVISIBLE, GONE).
namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }
}
