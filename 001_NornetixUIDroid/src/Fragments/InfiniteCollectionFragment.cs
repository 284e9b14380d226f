/*
 * Shows an infinite collection as a vertical, pull-to-refresh list. OnCreateView builds a
 * RecyclerView with a divider decoration inside a SwipeRefreshLayout. OnViewCreated then attaches
 * a header spacer, the item adapter and a footer progress row as one ConcatAdapter, and ties the
 * swipe gesture and the spinner to the collection's Refresh command. SetCollection must be called
 * before the view is created, because every use of Collection throws until it has been. OnResume
 * asks the collection to load if needed, and OnDestroyView tears down the item adapter and the
 * list.
 */
using System;
using System.Linq.Expressions;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Bumptech.Glide;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Gestures;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Framework.Recycling;
using Android.Graphics;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Extensions;
using AndroidX.Fragment.App;

namespace Nornetix.UI.Droid.Fragments
{
    /// <summary>
    /// Fragment for displaying a collection of items in an infinitely scrolling list.
    /// </summary>
    /// <typeparam name="T">The type of items in the collection.</typeparam>
    /// <typeparam name="TViewHolder">The type of view holder to use for each item.</typeparam>
    public abstract class InfiniteCollectionFragment<T, TViewHolder> :
        BaseFragment
        where TViewHolder : Java.Lang.Object, IViewHolder<T>, new()
    {
        private InfiniteCollectionEx<T> collection;

        private SwipeRefreshLayout refreshLayout;

        private RecyclerView recyclerView;

        private SimpleViewAdapter headerAdapter;

        private SimpleViewAdapter footerAdapter;

        private Adapter adapter;

        private Color dividerColor;

        private int dividerHeight;

        /// <summary>
        /// Set only by SetDivider. While false, OnCreateView overwrites the divider color and
        /// height with its defaults, so SetDivider has an effect only when called before the view
        /// is built.
        /// </summary>
        private bool needSetListDivider;

        /// <summary>
        /// Sets the collection of items to display in the fragment.
        /// </summary>
        /// <param name="collection">The infinite collection of items.</param>
        public void SetCollection(InfiniteCollectionEx<T> collection)
        {
            this.collection = collection;
        }

        /// <summary>
        /// Gets the infinite collection of items to display in the fragment.
        /// </summary>
        protected virtual InfiniteCollectionEx<T> Collection => collection ?? throw new InvalidOperationException("Collection is not set. Ensure to call SetCollection() first.");

        /// <summary>
        /// Gets the layout ID to the view holder to use for each item in the list.
        /// </summary>
        protected abstract int ItemLayoutId { get; }

        /// <summary>
        /// Gets or sets the action to be executed when an item is clicked.
        /// </summary>
        protected System.Action<T> ItemClickAction { get; set; }

        /// <inheritdoc/>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            recyclerView = new RecyclerView(Context);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            // Glide.With(this) scopes the listener's request manager to this fragment's lifecycle.
            recyclerView.AddOnScrollListener(new PauseImageLoadingScrollListener(Glide.With(this), true, true));

            // Defaults are written into the fields themselves. A later SetDivider call still wins
            // on the next view creation, because it sets the flag.
            if (!needSetListDivider)
            {
                dividerColor = Color.White;
                dividerHeight = Context.GetPx(5);
            }

            recyclerView.AddItemDecoration(
                Divider.Create(
                    context: Context,
                    orientation: DividerItemDecoration.Vertical,
                    color: dividerColor,
                    thickness: dividerHeight));

            refreshLayout = new SwipeRefreshLayout(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent)
            };

            refreshLayout.SetColorSchemeResources(Resource.Color.primary);
            refreshLayout.AddView(recyclerView, new ViewGroup.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent));

            return refreshLayout;
        }

        /// <inheritdoc/>
        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The order header, items, footer is the on-screen order. With isolated view types
            // off, the three adapters share one view-type space. The header and footer adapters
            // are created only here, which is why SetHeader and SetFooter defer their work.
            recyclerView.SetAdapter(
                new ConcatAdapter(
                    new ConcatAdapter.Config.Builder()
                        .SetIsolateViewTypes(false)
                        .Build(),
                    headerAdapter = new SimpleViewAdapter(Resource.Id.header_spacer),
                    adapter = new Adapter(Collection, ItemLayoutId, item => ItemClickAction?.Invoke(item)),
                    footerAdapter = new SimpleViewAdapter(Resource.Id.footer_progress)));

            // The swipe only starts the command. The spinner is turned off by the IsRunning
            // binding below, not here.
            refreshLayout.Refresh += RefreshLayout_Refresh;

            // Whenever IsRunning changes, SetRefreshing mirrors it onto the spinner. This covers
            // refreshes started by the swipe and refreshes started elsewhere.
            Bindings.Add(
                this.SetBinding(
                    () => Collection.Refresh.IsRunning.Value,
                    GalaSoft.MvvmLight.Helpers.BindingMode.Default)
                .WhenSourceChanges(SetRefreshing));
        }

        private void SetRefreshing()
        {
            refreshLayout.Refreshing = Collection.Refresh.IsRunning.Value;
        }

        private void RefreshLayout_Refresh(object sender, EventArgs e)
        {
            Collection.Refresh.Execute();
        }

        /// <summary>
        /// Sets a custom header view for the list.
        /// </summary>
        public void SetHeader(View header)
        {
            // headerAdapter does not exist until OnViewCreated, so the assignment waits for the
            // view instead of running immediately.
            this.RunOnceWhenViewCreated(() => headerAdapter.View = header);
        }

        /// <summary>
        /// Sets a custom footer view for the list.
        /// </summary>
        public void SetFooter(View footer)
        {
            this.RunOnceWhenViewCreated(() => footerAdapter.View = footer);
        }

        /// <inheritdoc/>
        public override void OnResume()
        {
            base.OnResume();

            // This runs on every resume, not just the first, so returning to the screen can resume
            // loading.
            Collection.TriggerLoadingIfNeeded();
        }

        /// <inheritdoc/>
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // The item adapter is destroyed before the RecyclerView, while the list still exists.
            adapter.Destroy();
            recyclerView.DispatchDestroy();
        }

        /// <summary>
        /// Binds collection items into Holder instances inflated from layoutId. It forwards clicks
        /// with the item at the holder's current position.
        /// </summary>
        private class Adapter : InfiniteCollectionAdapter<T>
        {
            private readonly int layoutId;
            private readonly System.Action<T> onClick;

            public Adapter(IInfiniteCollectionEx<T> collection, int layoutId, System.Action<T> onClick) : base(collection)
            {
                this.layoutId = layoutId;
                this.onClick = onClick;
            }

            protected override void OnBindItemViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var vh = (Holder)holder;
                var item = Collection.Items[position];
                vh.ViewHolder.UpdateData(item);
            }

            protected override RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
            {
                var v = LayoutInflater.From(parent.Context).Inflate(layoutId, parent, false);
                var holder = new Holder(v);
                // The handler is attached once per created holder, not per bind. Because it reads
                // the position at click time, a recycled holder reports the item it currently
                // shows.
                holder.ItemView.Click += (sender, args) =>
                {
                    // BindingAdapterPosition is relative to this adapter, not to the
                    // ConcatAdapter. The header row at list index 0 therefore does not shift the
                    // index: the first item reports 0.
                    int position = holder.BindingAdapterPosition;

                    // NoPosition means the holder has no current position in this adapter, for
                    // example while it is being removed. Such clicks are ignored.
                    if (position != RecyclerView.NoPosition)
                    {
                        onClick?.Invoke(Collection.Items[position]);
                    }
                };

                return holder;
            }
        }

        /// <summary>
        /// Pairs a RecyclerView holder with a TViewHolder built through the new() constraint. The
        /// TViewHolder is initialized once with the inflated view, and later binds only call
        /// UpdateData.
        /// </summary>
        private class Holder : RecyclerView.ViewHolder
        {
            public Holder(View itemView) : base(itemView)
            {
                ViewHolder = new TViewHolder();
                ViewHolder.Initialize(itemView);
            }

            public TViewHolder ViewHolder { get; }
        }

        /// <summary>
        /// Sets the divider properties for the list.
        /// </summary>
        public void SetDivider(Color dividerColor, int dividerHeight)
        {
            this.dividerColor = dividerColor;
            this.dividerHeight = dividerHeight;
            needSetListDivider = true;
        }
    }
}
