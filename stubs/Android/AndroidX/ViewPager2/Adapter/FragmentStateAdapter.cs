// Stand-in of Android for this project: androidx.viewpager2.adapter.FragmentStateAdapter, pages
// that are fragments: each page's fragment (CreateFragment) is added to the host's fragment
// manager into its page's frame; a fragment whose view is made later (its host not yet past
// creating its own view) is placed in its frame when that view is made. As AndroidX's
// FragmentMaxLifecycleEnforcer, the pager's current page is resumed and the others are held at
// started, so a page is resumed when it is moved to and paused when it is left.
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;

namespace AndroidX.ViewPager2.Adapter
{
    public abstract class FragmentStateAdapter : RecyclerView.Widget.RecyclerView.Adapter
    {
        static int nextFrameId = 0x00ff0000;
        readonly FragmentManager fragmentManager;
        /// <summary>
        /// Fragments are kept here once made and never removed, nor is ContainsItem asked, whereas
        /// AndroidX removes the fragments of items gone from the adapter or of recycled pages.
        /// </summary>
        readonly Dictionary<long, AndroidX.Fragment.App.Fragment> fragments = new();
        ViewPager2.Widget.ViewPager2 pager;
        PrimaryPageCallback primaryPageCallback;

        protected FragmentStateAdapter(FragmentActivity fragmentActivity) : this(fragmentActivity.SupportFragmentManager, fragmentActivity.Lifecycle)
        {
        }

        protected FragmentStateAdapter(AndroidX.Fragment.App.Fragment fragment) : this(fragment.ChildFragmentManager, fragment.Lifecycle)
        {
        }

        /// <summary>
        /// lifecycle is unused here; AndroidX watches it to drop fragments no longer needed.
        /// </summary>
        protected FragmentStateAdapter(FragmentManager fragmentManager, global::AndroidX.Lifecycle.Lifecycle lifecycle)
        {
            this.fragmentManager = fragmentManager;
            SetHasStableIds(true);
        }

        public abstract AndroidX.Fragment.App.Fragment CreateFragment(int position);

        public override long GetItemId(int position) => position;

        public virtual bool ContainsItem(long itemId) => itemId >= 0 && itemId < ItemCount;

        public override void OnAttachedToRecyclerView(RecyclerView.Widget.RecyclerView recyclerView)
        {
            pager = recyclerView.Parent as ViewPager2.Widget.ViewPager2;
            pager?.RegisterOnPageChangeCallback(primaryPageCallback = new PrimaryPageCallback(this));
        }

        public override void OnDetachedFromRecyclerView(RecyclerView.Widget.RecyclerView recyclerView)
        {
            pager?.UnregisterOnPageChangeCallback(primaryPageCallback);
            pager = null;
        }

        /// <summary>
        /// Runs on each bind and page selection, while AndroidX's skips while the pager is
        /// scrolling and when the current item is unchanged.
        /// </summary>
        void UpdateFragmentMaxLifecycle()
        {
            if (pager == null || pager.CurrentItem >= ItemCount)
                return;
            var primary = GetItemId(pager.CurrentItem);
            var transaction = fragmentManager.BeginTransaction();
            foreach (var (id, fragment) in fragments.OrderBy(e => e.Key == primary).Where(e => e.Value.IsAdded))
                transaction.SetMaxLifecycle(fragment, id == primary ? global::AndroidX.Lifecycle.Lifecycle.State.Resumed : global::AndroidX.Lifecycle.Lifecycle.State.Started);
            transaction.CommitNow();
        }

        sealed class PrimaryPageCallback : ViewPager2.Widget.ViewPager2.OnPageChangeCallback
        {
            readonly FragmentStateAdapter adapter;

            internal PrimaryPageCallback(FragmentStateAdapter adapter) => this.adapter = adapter;

            public override void OnPageSelected(int position) => adapter.UpdateFragmentMaxLifecycle();
        }

        public override RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            => new FragmentViewHolder(new FrameLayout(parent.Context) { Id = nextFrameId++, LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) });

        public override void OnBindViewHolder(RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var id = GetItemId(position);
            if (!fragments.TryGetValue(id, out var fragment))
                fragments[id] = fragment = CreateFragment(position);
            var frame = (FrameLayout)holder.ItemView;
            if (fragment.IsAdded)
            {
                if (fragment.View != null && fragment.View.Parent != frame)
                {
                    (fragment.View.Parent as ViewGroup)?.RemoveView(fragment.View);
                    frame.AddView(fragment.View);
                }
                return;
            }
            fragmentManager.BeginTransaction().Add(0, fragment, "f" + id).SetMaxLifecycle(fragment, global::AndroidX.Lifecycle.Lifecycle.State.Started).CommitNow();
            if (fragment.View != null)
            {
                (fragment.View.Parent as ViewGroup)?.RemoveView(fragment.View);
                frame.AddView(fragment.View);
            }
            else
            {
                fragment.ViewLifecycleOwnerLiveData.ObserveForever(new PlaceWhenViewCreated(fragment, frame));
            }
            UpdateFragmentMaxLifecycle();
        }

        sealed class PlaceWhenViewCreated : Java.Lang.Object, global::AndroidX.Lifecycle.IObserver
        {
            readonly AndroidX.Fragment.App.Fragment fragment;
            readonly FrameLayout frame;

            internal PlaceWhenViewCreated(AndroidX.Fragment.App.Fragment fragment, FrameLayout frame)
            {
                this.fragment = fragment;
                this.frame = frame;
            }

            public void OnChanged(Java.Lang.Object value)
            {
                if (fragment.View == null || fragment.View.Parent == frame)
                    return;
                (fragment.View.Parent as ViewGroup)?.RemoveView(fragment.View);
                frame.AddView(fragment.View);
            }
        }

        public sealed class FragmentViewHolder : RecyclerView.Widget.RecyclerView.ViewHolder
        {
            internal FragmentViewHolder(FrameLayout container) : base(container)
            {
            }
        }
    }
}
