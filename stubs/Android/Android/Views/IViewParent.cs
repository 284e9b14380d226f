// Stand-in of Android for this project: android.view.ViewParent.
namespace Android.Views
{
    public interface IViewParent : Android.Runtime.IJavaObject
    {
        IViewParent Parent { get; }

        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);

        void RequestLayout();
    }
}
