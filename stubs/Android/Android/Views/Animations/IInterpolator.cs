// Stand-in of Android for this project: android.view.animation.Interpolator, the timing curve of an animation.
namespace Android.Views.Animations
{
    public interface IInterpolator : Android.Animation.ITimeInterpolator
    {
    }
}
