// Stand-in of Android for this project: android.animation.Animator, an animation that runs over time.
namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
    }
}
