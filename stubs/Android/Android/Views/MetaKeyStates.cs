// Stand-in of Android for this project: the modifier keys held during an input event.
namespace Android.Views
{
    [Flags]
    public enum MetaKeyStates
    {
        None = 0,
        ShiftOn = 1,
        AltOn = 2,
        CtrlOn = 0x1000,
    }
}
