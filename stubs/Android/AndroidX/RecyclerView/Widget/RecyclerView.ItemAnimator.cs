// Stand-in of Android for this project: RecyclerView.ItemAnimator, the animations of items added,
// removed, moved or changed.
using Android.Runtime;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView
    {
        public abstract class ItemAnimator : Java.Lang.Object
        {
            protected ItemAnimator()
            {
            }

            protected ItemAnimator(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public long AddDuration { get; set; } = 120;

            public long RemoveDuration { get; set; } = 120;

            public long MoveDuration { get; set; } = 250;

            public long ChangeDuration { get; set; } = 250;

            public virtual bool IsRunning => false;

            public virtual void EndAnimations()
            {
            }

            /// <summary>
            /// Empty here, while AndroidX calls the listeners waiting on IsRunning.
            /// </summary>
            public void DispatchAnimationsFinished()
            {
            }

            public void DispatchAnimationFinished(ViewHolder viewHolder) => OnAnimationFinished(viewHolder);

            public virtual void OnAnimationFinished(ViewHolder viewHolder)
            {
            }
        }
    }
}
