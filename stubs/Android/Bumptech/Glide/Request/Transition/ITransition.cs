// Stand-in of Glide for this project: com.bumptech.glide.request.transition.Transition, how a result appears.
namespace Bumptech.Glide.Request.Transition
{
    public interface ITransition : Android.Runtime.IJavaObject
    {
    }
}
