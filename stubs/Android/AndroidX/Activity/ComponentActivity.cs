// Stand-in of Android for this project: androidx.activity.ComponentActivity, an activity with a
// lifecycle (moved by its lifecycle steps), view models, a back-press dispatcher and activity
// results.
using Android.OS;
using Android.Runtime;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.Lifecycle;

namespace AndroidX.Activity
{
    public partial class ComponentActivity : Android.App.Activity, ILifecycleOwner, IViewModelStoreOwner
    {
        LifecycleRegistry lifecycle;

        public ComponentActivity()
        {
            OnBackPressedDispatcher = new OnBackPressedDispatcher(() => base.OnBackPressed());
        }

        protected ComponentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            OnBackPressedDispatcher = new OnBackPressedDispatcher(() => base.OnBackPressed());
        }

        public global::AndroidX.Lifecycle.Lifecycle Lifecycle => lifecycle ??= new LifecycleRegistry(this);

        LifecycleRegistry Registry => (LifecycleRegistry)Lifecycle;

        public ViewModelStore ViewModelStore { get; } = new ViewModelStore();

        public OnBackPressedDispatcher OnBackPressedDispatcher { get; }

        public override void OnBackPressed() => OnBackPressedDispatcher.OnBackPressed();

        protected override void OnCreate(Bundle savedInstanceState) => Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnCreate);

        protected override void OnStart() => Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnStart);

        protected override void OnResume() => Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnResume);

        protected override void OnPause() => Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnPause);

        protected override void OnStop() => Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnStop);

        protected override void OnDestroy()
        {
            Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnDestroy);
            if (!IsChangingConfigurations)
                ViewModelStore.Clear();
        }

        /// <summary>
        /// Registers at any point in the lifecycle; AndroidX throws when this is called once the
        /// activity has reached STARTED.
        /// </summary>
        public ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback)
            => new ActivityResultLauncher(() => this, contract, callback);
    }
}
