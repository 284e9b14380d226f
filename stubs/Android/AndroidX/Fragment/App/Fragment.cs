// Stand-in of Android for this project: androidx.fragment.app.Fragment, a part of a screen with
// its own lifecycle and view. Its FragmentManager moves it through its lifecycle (see there),
// following the activity or parent fragment that hosts it.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.Lifecycle;

namespace AndroidX.Fragment.App
{
    public partial class Fragment : Java.Lang.Object, ILifecycleOwner, IViewModelStoreOwner
    {
        internal const int Initializing = 0, Attached = 1, Created = 2, ViewCreated = 3, ActivityCreated = 4, Started = 5, Resumed = 6;

        LifecycleRegistry lifecycle;
        FragmentManager childFragmentManager;

        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        internal int State { get; set; } = Initializing;

        // The highest state its manager moves it to (a transaction's SetMaxLifecycle).
        internal int MaxState { get; set; } = Resumed;

        internal Bundle SavedState { get; set; }

        public Bundle Arguments { get; set; }

        public FragmentActivity Activity => ParentFragmentManager?.HostActivity;

        public Context Context => ParentFragmentManager?.HostContext;

        public Android.Content.Res.Resources Resources => RequireContext().Resources;

        public View View { get; internal set; }

        public string Tag { get; internal set; }

        public int Id { get; internal set; }

        internal int ContainerId { get; set; }

        public Fragment ParentFragment => ParentFragmentManager?.ParentFragment;

        public FragmentManager ParentFragmentManager { get; internal set; }

        public FragmentManager FragmentManager => ParentFragmentManager;

        public FragmentManager ChildFragmentManager => childFragmentManager ??= new FragmentManager(null, this);

        internal FragmentManager ChildFragmentManagerOrNull => childFragmentManager;

        public bool IsAdded => ParentFragmentManager != null && !IsRemoving && State >= Attached;

        public bool IsDetached { get; internal set; }

        public bool IsHidden { get; internal set; }

        public bool IsRemoving { get; internal set; }

        public bool IsResumed => State >= Resumed;

        /// <summary>
        /// No window-token check here, unlike the library.
        /// </summary>
        public bool IsVisible => IsAdded && !IsHidden && View != null && View.Visibility == ViewStates.Visible;

        /// <summary>
        /// Always false; the library reports true once the host has saved state.
        /// </summary>
        public bool IsStateSaved => false;

        public bool RetainInstance { get; set; }

        public bool UserVisibleHint { get; set; } = true;

        public bool HasOptionsMenu { get; private set; }

        /// <summary>
        /// Only stores the flag; the library also asks the host to rebuild its options menu.
        /// </summary>
        public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;

        public global::AndroidX.Lifecycle.Lifecycle Lifecycle => lifecycle ??= new LifecycleRegistry(this);

        internal LifecycleRegistry Registry => (LifecycleRegistry)Lifecycle;

        public ViewModelStore ViewModelStore { get; } = new ViewModelStore();

        internal FragmentViewLifecycleOwner ViewLifecycleOwnerOrNull { get; set; }

        public ILifecycleOwner ViewLifecycleOwner => ViewLifecycleOwnerOrNull ?? throw new Java.Lang.IllegalStateException("Can't access the Fragment View's LifecycleOwner when getView() is null i.e., before onCreateView() or after onDestroyView()");

        public LiveData ViewLifecycleOwnerLiveData { get; } = new MutableLiveData();

        public LayoutInflater LayoutInflater => LayoutInflater.From(RequireContext());

        public Context RequireContext() => Context ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to a context.");

        public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to an activity.");

        public View RequireView() => View ?? throw new Java.Lang.IllegalStateException($"Fragment {this} did not return a View from onCreateView() or this was called before onCreateView().");

        public Bundle RequireArguments() => Arguments ?? throw new Java.Lang.IllegalStateException($"Fragment {this} does not have any arguments.");

        public Fragment RequireParentFragment() => ParentFragment ?? throw new Java.Lang.IllegalStateException($"Fragment {this} is not a child Fragment.");

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public void StartActivity(Intent intent) => RequireContext().StartActivity(intent);

        public void StartActivityForResult(Intent intent, int requestCode) => RequireActivity().StartActivityForResult(intent, requestCode);

        public ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback)
            => new ActivityResultLauncher(() => (Context)Activity ?? Android.App.Application.Context, contract, callback);

        internal virtual View PerformCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            => OnCreateView(inflater, container, savedInstanceState);

        internal virtual void PerformDestroyView()
        {
        }

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnViewStateRestored(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual Android.Views.Animations.Animation OnCreateAnimation(int transit, bool enter, int nextAnim) => null;

        public override string ToString() => $"{GetType().Name}{{{GetHashCode():x}}} (id=0x{Id:x}{(Tag != null ? " tag=" + Tag : "")})";
    }

    // The lifecycle of a fragment's view, from its creation to its destruction.
    internal sealed class FragmentViewLifecycleOwner : Java.Lang.Object, ILifecycleOwner
    {
        public FragmentViewLifecycleOwner() => Registry = new LifecycleRegistry(this);

        public LifecycleRegistry Registry { get; }

        public global::AndroidX.Lifecycle.Lifecycle Lifecycle => Registry;
    }
}
