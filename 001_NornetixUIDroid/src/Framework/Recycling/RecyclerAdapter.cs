/*
 * Forwards the RecyclerView holder lifecycle to the holders themselves: a holder implementing
 * IRecycledObserver hears about recycling, and one implementing IWindowAttachObserver hears about
 * window attach and detach. Each holder is notified before the base implementation runs.
 */
using Android.Runtime;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    public abstract class RecyclerAdapter : RecyclerView.Adapter
    {
        public override void OnViewRecycled(Object holder)
        {
            if (holder is IRecycledObserver observer)
                observer.OnRecycle();
            base.OnViewRecycled(holder);
        }

        public override void OnViewDetachedFromWindow(Object holder)
        {
            if (holder is IWindowAttachObserver observer)
                observer.OnDetachedFromWindow();
            base.OnViewDetachedFromWindow(holder);
        }

        public override void OnViewAttachedToWindow(Object holder)
        {
            if (holder is IWindowAttachObserver observer)
                observer.OnAttachedToWindow();
            base.OnViewAttachedToWindow(holder);
        }
    }
}
