// Stand-in of Android for this project: the key codes of KeyEvent.
namespace Android.Views
{
    public enum Keycode
    {
        Unknown = 0,
        Back = 4,
        Enter = 66,
        Del = 67,
        Search = 84,
    }
}
