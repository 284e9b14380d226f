// Stand-in of Android for this project: android.view.ViewTreeObserver, listeners of a view tree's
// layout, scroll and draw passes. The host (or the code) raises them with the Dispatch methods.
namespace Android.Views
{
    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnGlobalLayoutListener> globalLayoutListeners = new();
        readonly List<IOnScrollChangedListener> scrollChangedListeners = new();
        readonly List<IOnPreDrawListener> preDrawListeners = new();

        public event EventHandler GlobalLayout;

        public event EventHandler ScrollChanged;

        /// <summary>
        /// Always true here; Android's observer turns dead once its view is attached to a window
        /// and its listeners move to the window's observer.
        /// </summary>
        public bool IsAlive => true;

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => globalLayoutListeners.Add(listener);

        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener victim) => globalLayoutListeners.Remove(victim);

        public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener victim) => globalLayoutListeners.Remove(victim);

        public void AddOnScrollChangedListener(IOnScrollChangedListener listener) => scrollChangedListeners.Add(listener);

        public void RemoveOnScrollChangedListener(IOnScrollChangedListener victim) => scrollChangedListeners.Remove(victim);

        public void AddOnPreDrawListener(IOnPreDrawListener listener) => preDrawListeners.Add(listener);

        public void RemoveOnPreDrawListener(IOnPreDrawListener victim) => preDrawListeners.Remove(victim);

        public void DispatchOnGlobalLayout()
        {
            foreach (var listener in globalLayoutListeners.ToList())
                listener.OnGlobalLayout();
            GlobalLayout?.Invoke(this, EventArgs.Empty);
        }

        public void DispatchOnScrollChanged()
        {
            foreach (var listener in scrollChangedListeners.ToList())
                listener.OnScrollChanged();
            ScrollChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool DispatchOnPreDraw() => preDrawListeners.ToList().Aggregate(true, (proceed, listener) => listener.OnPreDraw() && proceed);

        public interface IOnGlobalLayoutListener : Android.Runtime.IJavaObject
        {
            void OnGlobalLayout();
        }

        public interface IOnScrollChangedListener : Android.Runtime.IJavaObject
        {
            void OnScrollChanged();
        }

        public interface IOnPreDrawListener : Android.Runtime.IJavaObject
        {
            bool OnPreDraw();
        }
    }
}
