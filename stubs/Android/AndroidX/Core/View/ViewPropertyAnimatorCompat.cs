// Stand-in of Android for this project: androidx.core.view.ViewPropertyAnimatorCompat, an animation of a view's properties.
namespace AndroidX.Core.View
{
    public sealed class ViewPropertyAnimatorCompat : Java.Lang.Object
    {
    }
}
