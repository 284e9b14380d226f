// Stand-in of Android for this project: android.animation.TimeInterpolator, the timing curve of an animation.
namespace Android.Animation
{
    public interface ITimeInterpolator : Android.Runtime.IJavaObject
    {
        float GetInterpolation(float input);
    }
}
