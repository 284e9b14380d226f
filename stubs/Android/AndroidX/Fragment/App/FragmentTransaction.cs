// Stand-in of Android for this project: androidx.fragment.app.FragmentTransaction, fragment
// operations run together when committed (commit: later, on the main thread; commitNow: at once),
// and undone in reverse when popped from the back stack.
namespace AndroidX.Fragment.App
{
    public abstract class FragmentTransaction : Java.Lang.Object
    {
        public const int TransitNone = 0;
        public const int TransitFragmentOpen = 4097;
        public const int TransitFragmentClose = 8194;
        public const int TransitFragmentFade = 4099;

        internal enum Command
        {
            Add,
            Replace,
            Remove,
            Hide,
            Show,
            Detach,
            Attach,
        }

        internal readonly List<(Command Cmd, Fragment Fragment, List<Fragment> Removed)> Ops = new();

        internal bool AddedToBackStack { get; private set; }

        internal string Name { get; private set; }

        FragmentTransaction Op(Command cmd, Fragment fragment)
        {
            Ops.Add((cmd, fragment, new List<Fragment>()));
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);

        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            // Overwrites any earlier container id or tag without the IllegalStateException
            // AndroidX throws when a fragment's container or tag is changed.
            fragment.ContainerId = fragment.Id = containerViewId;
            fragment.Tag = tag ?? fragment.Tag;
            return Op(Command.Add, fragment);
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            // A zero container id is accepted here, where AndroidX throws
            // IllegalArgumentException.
            fragment.ContainerId = fragment.Id = containerViewId;
            fragment.Tag = tag ?? fragment.Tag;
            return Op(Command.Replace, fragment);
        }

        public FragmentTransaction Remove(Fragment fragment) => Op(Command.Remove, fragment);

        public FragmentTransaction Hide(Fragment fragment) => Op(Command.Hide, fragment);

        public FragmentTransaction Show(Fragment fragment) => Op(Command.Show, fragment);

        public FragmentTransaction Detach(Fragment fragment) => Op(Command.Detach, fragment);

        public FragmentTransaction Attach(Fragment fragment) => Op(Command.Attach, fragment);

        public FragmentTransaction AddToBackStack(string name)
        {
            AddedToBackStack = true;
            Name = name;
            return this;
        }

        /// <summary>
        /// Animations and transitions are ignored: ops run with no animation, and the set transit
        /// value is not kept.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;

        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;

        public FragmentTransaction SetTransition(int transit) => this;

        public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;

        /// <summary>
        /// The fragment is ignored, so this never sets PrimaryNavigationFragment, unlike AndroidX.
        /// </summary>
        public FragmentTransaction SetPrimaryNavigationFragment(Fragment fragment) => this;

        internal readonly List<(Fragment Fragment, int State)> MaxStates = new();

        public FragmentTransaction SetMaxLifecycle(Fragment fragment, global::AndroidX.Lifecycle.Lifecycle.State state)
        {
            // All max states are applied before every other op in Run, whatever the call order.
            // DESTROYED maps to Created here, where AndroidX throws IllegalArgumentException.
            MaxStates.Add((fragment, state.Order >= 4 ? Fragment.Resumed : state.Order == 3 ? Fragment.Started : Fragment.Created));
            return this;
        }

        public FragmentTransaction RunOnCommit(Action runnable)
        {
            // No check against AddToBackStack here; in AndroidX, RunOnCommit throws
            // IllegalStateException on a transaction that is added to the back stack.
            onCommit.Add(runnable);
            return this;
        }

        protected readonly List<Action> onCommit = new();

        public bool IsEmpty => Ops.Count == 0;

        public abstract int Commit();

        public abstract int CommitAllowingStateLoss();

        public abstract void CommitNow();

        public abstract void CommitNowAllowingStateLoss();
    }

    internal sealed class BackStackRecord : FragmentTransaction, FragmentManager.IBackStackEntry
    {
        /// <summary>
        /// Shared by every manager, so back stack ids are numbered across all managers rather than
        /// separately for each one.
        /// </summary>
        static int nextId;
        readonly FragmentManager manager;
        bool committed;

        public BackStackRecord(FragmentManager manager) => this.manager = manager;

        public int Id { get; private set; } = -1;

        string FragmentManager.IBackStackEntry.Name => Name;

        public IEnumerable<Fragment> Fragments => Ops.Select(o => o.Fragment).Concat(Ops.SelectMany(o => o.Removed));

        int Commit(bool now)
        {
            if (committed)
                throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
            if (AddedToBackStack)
                Id = nextId++;
            if (now)
                Execute();
            else
                manager.Enqueue(this);
            return Id;
        }

        internal void Execute()
        {
            manager.Execute(this);
            foreach (var action in onCommit)
                action();
        }

        public override int Commit() => Commit(false);

        public override int CommitAllowingStateLoss() => Commit(false);

        /// <summary>
        /// Allowed even after AddToBackStack, and the record then goes on the back stack;
        /// AndroidX's CommitNow throws IllegalStateException in that case.
        /// </summary>
        public override void CommitNow() => Commit(true);

        public override void CommitNowAllowingStateLoss() => Commit(true);

        internal void Run()
        {
            foreach (var (fragment, max) in MaxStates)
                manager.SetMaxState(fragment, max);
            foreach (var (cmd, fragment, removed) in Ops)
            {
                switch (cmd)
                {
                    case Command.Add:
                        manager.AddFragment(fragment);
                        break;
                    case Command.Replace:
                        foreach (var old in manager.Fragments.Where(f => f.ContainerId == fragment.ContainerId && f != fragment))
                        {
                            removed.Add(old);
                            manager.RemoveFragment(old, AddedToBackStack);
                        }
                        manager.AddFragment(fragment);
                        break;
                    case Command.Remove:
                        manager.RemoveFragment(fragment, AddedToBackStack);
                        break;
                    case Command.Hide:
                        manager.ShowFragment(fragment, false);
                        break;
                    case Command.Show:
                        manager.ShowFragment(fragment, true);
                        break;
                    case Command.Detach:
                        manager.DetachFragment(fragment, true);
                        break;
                    case Command.Attach:
                        manager.DetachFragment(fragment, false);
                        break;
                }
            }
        }

        internal void Revert()
        {
            foreach (var (cmd, fragment, removed) in Enumerable.Reverse(Ops))
            {
                switch (cmd)
                {
                    case Command.Add:
                        manager.RemoveFragment(fragment, false);
                        break;
                    case Command.Replace:
                        manager.RemoveFragment(fragment, false);
                        foreach (var old in removed)
                            manager.AddFragment(old);
                        break;
                    case Command.Remove:
                        manager.AddFragment(fragment);
                        break;
                    case Command.Hide:
                        manager.ShowFragment(fragment, true);
                        break;
                    case Command.Show:
                        manager.ShowFragment(fragment, false);
                        break;
                    case Command.Detach:
                        manager.DetachFragment(fragment, false);
                        break;
                    case Command.Attach:
                        manager.DetachFragment(fragment, true);
                        break;
                }
            }
        }
    }
}
