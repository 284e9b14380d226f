// Stand-in of Android for this project: android.content.DialogInterface and its listeners.
namespace Android.Content
{
    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();

        void Dismiss();
    }

    public interface IDialogInterfaceOnCancelListener : Android.Runtime.IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnDismissListener : Android.Runtime.IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnShowListener : Android.Runtime.IJavaObject
    {
        void OnShow(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnClickListener : Android.Runtime.IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;

        public int Which { get; }
    }

    /// <summary>
    /// A static class of ints here, where Xamarin.Android has a DialogButtonType enum with these
    /// values.
    /// </summary>
    public static class DialogButtonType
    {
        public const int Positive = -1;
        public const int Negative = -2;
        public const int Neutral = -3;
    }
}
