// Stand-in of Android for this project: android.view.animation.AnimationUtils; an animation
// resource loads as an animation of its duration that changes nothing.
using Android.Content;

namespace Android.Views.Animations
{
    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id)
        {
            Android.Content.Res.ResourceTable.NameOf(id);
            return new ResourceAnimation { Duration = 300 };
        }

        public static long CurrentAnimationTimeMillis() => Environment.TickCount64;

        sealed class ResourceAnimation : Animation
        {
        }
    }
}
