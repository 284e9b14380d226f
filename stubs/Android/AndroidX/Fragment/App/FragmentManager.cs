// Stand-in of Android for this project: androidx.fragment.app.FragmentManager. It keeps the added
// fragments and the back stack, runs a committed transaction later on the main thread (posted to
// the main looper's handler), or before when its host moves, the back stack pops or the pending
// ones are run, and moves every fragment to its host's state: attach, create, create the view (put
// into its container, found by id in the host's views), start, resume, and back down; a fragment
// given a max lifecycle goes no higher than it.
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class FragmentManager : Java.Lang.Object
    {
        readonly List<Fragment> added = new();
        readonly List<BackStackRecord> backStack = new();
        readonly List<BackStackRecord> pending = new();
        readonly List<IOnBackStackChangedListener> backStackListeners = new();
        int state = Fragment.Initializing;

        internal FragmentManager(FragmentActivity activity, Fragment parent)
        {
            Activity = activity;
            ParentFragment = parent;
        }

        FragmentActivity Activity { get; }

        internal Fragment ParentFragment { get; }

        internal FragmentActivity HostActivity => Activity ?? ParentFragment?.Activity;

        internal Context HostContext => (Context)Activity ?? ParentFragment?.Context;

        public event EventHandler BackStackChanged;

        public IList<Fragment> Fragments => added.ToList();

        public int BackStackEntryCount => backStack.Count;

        public IBackStackEntry GetBackStackEntryAt(int index) => backStack[index];

        public bool IsDestroyed { get; private set; }

        /// <summary>
        /// Always false here, so Commit never throws after state has been saved, unlike AndroidX,
        /// which throws IllegalStateException for a commit made after onSaveInstanceState.
        /// </summary>
        public bool IsStateSaved => false;

        public Fragment PrimaryNavigationFragment { get; internal set; }

        public FragmentTransaction BeginTransaction() => new BackStackRecord(this);

        public Fragment FindFragmentById(int id)
            => added.LastOrDefault(f => f.Id == id) ?? backStack.SelectMany(r => r.Fragments).LastOrDefault(f => f.Id == id);

        public Fragment FindFragmentByTag(string tag)
            => tag == null ? null : added.LastOrDefault(f => f.Tag == tag) ?? backStack.SelectMany(r => r.Fragments).LastOrDefault(f => f.Tag == tag);

        public bool ExecutePendingTransactions()
        {
            var ran = pending.Count > 0;
            while (pending.Count > 0)
            {
                var record = pending[0];
                pending.RemoveAt(0);
                record.Execute();
            }
            return ran;
        }

        internal void Enqueue(BackStackRecord record)
        {
            pending.Add(record);
            new Handler(Looper.MainLooper).Post(() => ExecutePendingTransactions());
        }

        public void AddOnBackStackChangedListener(IOnBackStackChangedListener listener) => backStackListeners.Add(listener);

        public void RemoveOnBackStackChangedListener(IOnBackStackChangedListener listener) => backStackListeners.Remove(listener);

        /// <summary>
        /// Pops at once, unlike AndroidX, where PopBackStack only enqueues the pop and it runs
        /// later on the main thread; the overload that takes a name and flags does the same.
        /// </summary>
        public void PopBackStack() => PopBackStackImmediate();

        public void PopBackStack(string name, int flags) => PopBackStackImmediate(name, flags);

        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            if (backStack.Count == 0)
                return false;
            var record = backStack[^1];
            backStack.RemoveAt(backStack.Count - 1);
            record.Revert();
            OnBackStackChanged();
            return true;
        }

        public const int PopBackStackInclusive = 1;

        public bool PopBackStackImmediate(string name, int flags)
        {
            var index = name == null ? -1 : backStack.FindLastIndex(r => r.Name == name);
            if (name != null && index < 0)
                return false;
            var keep = name == null ? (flags & PopBackStackInclusive) != 0 ? 0 : backStack.Count - 1 : (flags & PopBackStackInclusive) != 0 ? index : index + 1;
            var popped = false;
            while (backStack.Count > keep)
                popped |= PopBackStackImmediate();
            return popped;
        }

        void OnBackStackChanged()
        {
            foreach (var listener in backStackListeners.ToList())
                listener.OnBackStackChanged();
            BackStackChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void Execute(BackStackRecord record)
        {
            record.Run();
            if (record.AddedToBackStack)
            {
                backStack.Add(record);
                OnBackStackChanged();
            }
        }

        internal void AddFragment(Fragment fragment)
        {
            if (!added.Contains(fragment))
                added.Add(fragment);
            fragment.ParentFragmentManager = this;
            fragment.IsRemoving = false;
            MoveToState(fragment, state);
        }

        internal void RemoveFragment(Fragment fragment, bool keptOnBackStack)
        {
            added.Remove(fragment);
            fragment.IsRemoving = true;
            MoveToState(fragment, keptOnBackStack ? Fragment.Created : Fragment.Initializing);
        }

        internal void ShowFragment(Fragment fragment, bool show)
        {
            if (fragment.IsHidden != show)
                return;
            fragment.IsHidden = !show;
            if (fragment.View != null)
                fragment.View.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
            fragment.OnHiddenChanged(!show);
        }

        internal void DetachFragment(Fragment fragment, bool detach)
        {
            fragment.IsDetached = detach;
            MoveToState(fragment, detach ? Math.Min(state, Fragment.Created) : state);
        }

        // The host moved (activity or parent fragment): every added fragment follows.
        internal void DispatchState(int newState)
        {
            ExecutePendingTransactions();
            state = newState;
            foreach (var fragment in added.ToList())
                MoveToState(fragment, fragment.IsDetached ? Math.Min(newState, Fragment.Created) : newState);
            if (newState == Fragment.Initializing)
                IsDestroyed = true;
        }

        /// <summary>
        /// Only added fragments are saved, and only through OnSaveInstanceState: fragments held on
        /// the back stack and the views' hierarchy state are not saved, as AndroidX would save
        /// them.
        /// </summary>
        internal void SaveState(Bundle outState)
        {
            foreach (var fragment in added)
            {
                fragment.SavedState = new Bundle();
                fragment.OnSaveInstanceState(fragment.SavedState);
                fragment.ChildFragmentManagerOrNull?.SaveState(fragment.SavedState);
            }
        }

        ViewGroup FindContainer(int id)
        {
            if (id == 0)
                return null;
            var container = ParentFragment != null ? ParentFragment.View?.FindViewById(id) : Activity?.FindViewById(id);
            return container as ViewGroup ?? throw new Java.Lang.IllegalArgumentException($"No view found for id 0x{id:x} for fragment");
        }

        internal void SetMaxState(Fragment f, int max)
        {
            f.MaxState = max;
            if (added.Contains(f))
                MoveToState(f, f.IsDetached ? Math.Min(state, Fragment.Created) : state);
        }

        void MoveToState(Fragment f, int target)
        {
            target = Math.Min(target, f.MaxState);
            while (f.State < target)
            {
                switch (f.State)
                {
                    case Fragment.Initializing:
                        f.ParentFragmentManager = this;
                        f.OnAttach(HostContext);
                        break;
                    case Fragment.Attached:
                        f.OnCreate(f.SavedState);
                        f.Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnCreate);
                        f.State = Fragment.Created;
                        f.ChildFragmentManager.DispatchState(Fragment.Created);
                        continue;
                    case Fragment.Created:
                        CreateView(f);
                        break;
                    case Fragment.ViewCreated:
                        f.OnActivityCreated(f.SavedState);
                        f.OnViewStateRestored(f.SavedState);
                        break;
                    case Fragment.ActivityCreated:
                        f.OnStart();
                        f.Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnStart);
                        f.ViewLifecycleOwnerOrNull?.Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnStart);
                        break;
                    case Fragment.Started:
                        f.OnResume();
                        f.Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnResume);
                        f.ViewLifecycleOwnerOrNull?.Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnResume);
                        break;
                }
                f.State++;
                f.ChildFragmentManagerOrNull?.DispatchState(f.State);
            }
            while (f.State > target)
            {
                f.ChildFragmentManagerOrNull?.DispatchState(f.State - 1);
                switch (f.State)
                {
                    case Fragment.Resumed:
                        f.ViewLifecycleOwnerOrNull?.Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnPause);
                        f.Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnPause);
                        f.OnPause();
                        break;
                    case Fragment.Started:
                        f.ViewLifecycleOwnerOrNull?.Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnStop);
                        f.Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnStop);
                        f.OnStop();
                        break;
                    case Fragment.ViewCreated:
                        DestroyView(f);
                        break;
                    case Fragment.Created:
                        f.Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnDestroy);
                        f.OnDestroy();
                        if (f.IsRemoving)
                            f.ViewModelStore.Clear();
                        break;
                    case Fragment.Attached:
                        f.OnDetach();
                        if (f.IsRemoving)
                            f.ParentFragmentManager = null;
                        break;
                }
                f.State--;
            }
        }

        void CreateView(Fragment f)
        {
            var container = FindContainer(f.ContainerId);
            // As AndroidX's performCreateView: the view's lifecycle owner exists while
            // OnCreateView runs, and goes again when no view is made.
            f.ViewLifecycleOwnerOrNull = new FragmentViewLifecycleOwner();
            var view = f.PerformCreateView(LayoutInflater.From(HostContext), container, f.SavedState);
            if (view == null)
            {
                f.ViewLifecycleOwnerOrNull = null;
                return;
            }
            f.View = view;
            if (container != null)
            {
                if (view.Parent is ViewGroup parent)
                    parent.RemoveView(view);
                container.AddView(view);
            }
            if (f.IsHidden)
                view.Visibility = ViewStates.Gone;
            f.OnViewCreated(view, f.SavedState);
            f.ViewLifecycleOwnerOrNull.Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnCreate);
            ((global::AndroidX.Lifecycle.MutableLiveData)f.ViewLifecycleOwnerLiveData).SetValue(f.ViewLifecycleOwnerOrNull);
        }

        void DestroyView(Fragment f)
        {
            if (f.View == null)
                return;
            f.ViewLifecycleOwnerOrNull?.Registry.HandleLifecycleEvent(global::AndroidX.Lifecycle.Lifecycle.Event.OnDestroy);
            f.OnDestroyView();
            if (f.View.Parent is ViewGroup parent)
                parent.RemoveView(f.View);
            f.PerformDestroyView();
            f.View = null;
            f.ViewLifecycleOwnerOrNull = null;
            ((global::AndroidX.Lifecycle.MutableLiveData)f.ViewLifecycleOwnerLiveData).SetValue(null);
        }

        public interface IOnBackStackChangedListener : Android.Runtime.IJavaObject
        {
            void OnBackStackChanged();
        }

        public interface IBackStackEntry : Android.Runtime.IJavaObject
        {
            int Id { get; }

            string Name { get; }
        }
    }
}
