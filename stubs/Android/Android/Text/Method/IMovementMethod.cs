// Stand-in of Android for this project: android.text.method's movement and transformation methods of a TextView.
namespace Android.Text.Method
{
    /// <summary>
    /// Both interfaces are empty here; Android's declare the key, touch and text-transforming
    /// callbacks.
    /// </summary>
    public interface IMovementMethod : Android.Runtime.IJavaObject
    {
    }

    public interface ITransformationMethod : Android.Runtime.IJavaObject
    {
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }

    public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
    }
}
