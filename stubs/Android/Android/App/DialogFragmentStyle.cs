// Stand-in of Android for this project: the styles a dialog fragment can take (DialogFragment.STYLE_*).
namespace Android.App
{
    public enum DialogFragmentStyle
    {
        Normal = 0,
        NoTitle = 1,
        NoFrame = 2,
        NoInput = 3,
    }
}
