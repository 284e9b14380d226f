// Stand-in of Android for this project: androidx.activity.OnBackPressedDispatcher and its
// callbacks: the last enabled callback handles a back press, else the activity's own.
namespace AndroidX.Activity
{
    public sealed class OnBackPressedDispatcher : Java.Lang.Object
    {
        readonly Action fallback;
        readonly List<OnBackPressedCallback> callbacks = new();

        internal OnBackPressedDispatcher(Action fallback) => this.fallback = fallback;

        public bool HasEnabledCallbacks => callbacks.Any(c => c.Enabled);

        public void AddCallback(OnBackPressedCallback onBackPressedCallback)
        {
            callbacks.Add(onBackPressedCallback);
            onBackPressedCallback.Dispatcher = this;
        }

        /// <summary>
        /// The owner is ignored in this stub, so the callback is active at once; in AndroidX it
        /// only handles presses while the owner is started and is removed when the owner is
        /// destroyed.
        /// </summary>
        public void AddCallback(AndroidX.Lifecycle.ILifecycleOwner owner, OnBackPressedCallback onBackPressedCallback) => AddCallback(onBackPressedCallback);

        internal void Remove(OnBackPressedCallback callback) => callbacks.Remove(callback);

        public void OnBackPressed()
        {
            var callback = callbacks.LastOrDefault(c => c.Enabled);
            if (callback != null)
                callback.HandleOnBackPressed();
            else
                fallback();
        }
    }

    public abstract class OnBackPressedCallback : Java.Lang.Object
    {
        protected OnBackPressedCallback(bool enabled) => Enabled = enabled;

        public bool Enabled { get; set; }

        internal OnBackPressedDispatcher Dispatcher { get; set; }

        public abstract void HandleOnBackPressed();

        public void Remove() => Dispatcher?.Remove(this);
    }
}
