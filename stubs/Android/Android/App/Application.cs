// Stand-in of Android for this project: android.app.Application, the app's process-wide context.
// Application.Context is the app's instance once the host created it (OnCreate), else a plain
// one. It tells its activity lifecycle callbacks of every activity's steps.
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public partial class Application : ContextWrapper
    {
        static Application current;
        readonly List<IActivityLifecycleCallbacks> callbacks = new();

        public Application() : base((Context)null)
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public static Context Context => current ??= new Application();

        public override Context ApplicationContext => this;

        /// <summary>
        /// Base OnCreate records this instance for Application.Context, while Android's base does
        /// nothing. An override that skips base.OnCreate therefore leaves Application.Context on a
        /// plain instance here.
        /// </summary>
        public virtual void OnCreate() => current = this;

        public virtual void OnTerminate()
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Remove(callback);

        void Dispatch(Action<IActivityLifecycleCallbacks> action)
        {
            foreach (var callback in callbacks.ToList())
                action(callback);
        }

        internal void DispatchActivityCreated(Activity activity, Bundle savedInstanceState) => Dispatch(c => c.OnActivityCreated(activity, savedInstanceState));

        internal void DispatchActivityStarted(Activity activity) => Dispatch(c => c.OnActivityStarted(activity));

        internal void DispatchActivityResumed(Activity activity) => Dispatch(c => c.OnActivityResumed(activity));

        internal void DispatchActivityPaused(Activity activity) => Dispatch(c => c.OnActivityPaused(activity));

        internal void DispatchActivityStopped(Activity activity) => Dispatch(c => c.OnActivityStopped(activity));

        internal void DispatchActivitySaveInstanceState(Activity activity, Bundle outState) => Dispatch(c => c.OnActivitySaveInstanceState(activity, outState));

        internal void DispatchActivityDestroyed(Activity activity) => Dispatch(c => c.OnActivityDestroyed(activity));

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);

            void OnActivityStarted(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityStopped(Activity activity);

            void OnActivitySaveInstanceState(Activity activity, Bundle outState);

            void OnActivityDestroyed(Activity activity);
        }
    }
}
