/*
 * Drives a LoadingListView backed by an InfiniteCollectionEx. Init stores the views, starts the
 * first load, sets the adapter and installs a scroll listener. That listener must exist before
 * BindEvents subscribes to it, and UnbindEvents removes what BindEvents added. Reaching the end of
 * the list loads the next page. Coming to rest more than three items away from the last collection
 * forces a garbage collection. When IsSwitchOrder is set, the next load empties the list and shows
 * the central indicator, then rebuilds the adapter and clears the flag.
 */
using System;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Gestures;

namespace Nornetix.UI.Droid.Helpers.Dashboard
{
    public class ListDashboardHelper<T, TViewHolder>
        where TViewHolder : Java.Lang.Object, IViewHolder<T>, new()
    {
        /// <summary>
        /// With the last collection at item 10, resting at item 14 gives an offset of 4 &gt; 3 and
        /// collects; resting at 13 does not.
        /// </summary>
        private const int ItemsToClearGC = 3;

        private int currentScrollOfsetForGC;
        private int lastClearedScrollOfsetForGC;

        private InfiniteCollectionEx<T> infiniteCollection;

        private CustomLoadingIndicator loadingIndicator;
        private View headerListView;
        private LoadingListView list;
        private BaseAdapter listAdapter;
        private ExtendedPauseOnScrollListener pauseOnScrollListener;
        private int layoutId;
        public bool IsSwitchOrder;
        public bool IsSwitchExist => headerListView != null;

        public ListDashboardHelper(InfiniteCollectionEx<T> infiniteCollection, int layoutId)
        {
            this.infiniteCollection = infiniteCollection;
            this.layoutId = layoutId;
        }

        public void Init(LoadingListView list, CustomLoadingIndicator loadingIndicator, View headerListView = null)
        {
            this.headerListView = headerListView;
            this.list = list;
            this.loadingIndicator = loadingIndicator;

            // This handler is subscribed before the load starts and removes itself on its first
            // Done, so it handles only the initial load.
            this.infiniteCollection.LoadMore.Done += this.LoadMore_Done;
            this.infiniteCollection.LoadMore.ExecuteIfNotRunning();

            // An adapter is set straight away and then replaced once the first load finishes.
            this.SetAdapter();

            var loadingIndicatorView = LayoutInflater.From(this.list.Context).Inflate(Resource.Layout.load_view, null, false);
            this.list.InitFooterLoadingIndicator(loadingIndicatorView);

            this.pauseOnScrollListener = new ExtendedPauseOnScrollListener(Glide.With(this.list), true, true);
            // Scroll and ScrollStateChanged are later taken from this listener, so calling
            // BindEvents before Init throws on a null listener.
            this.list.SetOnScrollListener(this.pauseOnScrollListener);
        }

        private void LoadMore_Done(object sender, EventArgs e)
        {
            this.loadingIndicator?.HideLoadingIndicator();
            // Swapping in an empty adapter and then a new one makes the list show the freshly
            // loaded items.
            ClearList();
            SetAdapter();
            this.infiniteCollection.LoadMore.Done -= this.LoadMore_Done;
        }

        public void BindEvents()
        {
            this.pauseOnScrollListener.Scroll += this.List_Scroll;
            this.pauseOnScrollListener.ScrollStateChanged += this.List_ScrollStateChanged;
            this.infiniteCollection.LoadMore.Done += this.HideLoadingIndicator;
            this.infiniteCollection.LoadMore.Start += this.ShowLoadingIndicator;
        }

        /// <summary>
        /// In switch mode the whole list is replaced by an empty adapter with the central
        /// indicator; a normal page load shows only the footer spinner.
        /// </summary>
        private void ShowLoadingIndicator(object sender, EventArgs e)
        {
            if (this.IsSwitchOrder)
            {
                ClearList();
                this.loadingIndicator?.ShowLoadingIndicator();
            }
            else
            {
                this.list.ShowFooterLoading();
            }
        }

        private void HideLoadingIndicator(object sender, EventArgs e)
        {
            if (this.IsSwitchOrder)
            {
                this.loadingIndicator?.HideLoadingIndicator();
                this.SetAdapter();
                // Clearing the flag here means only one load cycle is treated as a reorder.
                this.IsSwitchOrder = false;
            }
            else
            {
                this.list.HideFooterLoading();
            }
        }

        public void UnbindEvents()
        {
            this.pauseOnScrollListener.Scroll -= this.List_Scroll;
            this.pauseOnScrollListener.ScrollStateChanged -= this.List_ScrollStateChanged;

            this.infiniteCollection.LoadMore.Done -= this.HideLoadingIndicator;
            this.infiniteCollection.LoadMore.Start -= this.ShowLoadingIndicator;
        }

        private void ClearList()
        {
            // This adapter is given no items, so the list shows as empty while the header is kept.
            var adapter = new ArrayAdapter(this.list.Context, Resource.Layout.discipline_item);

            if (IsSwitchExist)
            {
                this.list.ReuseTabsListHeader(this.headerListView, () =>
                {
                    this.list.Adapter = adapter;
                });
            }
            else
            {
                this.list.Adapter = adapter;
            }
        }

        private void SetAdapter()
        {
            // Every call builds a new adapter over the same collection, rather than notifying the
            // old one.
            this.listAdapter = new InfiniteCollectionExAdapter<T, InfiniteCollectionEx<T>, TViewHolder>(this.infiniteCollection, this.layoutId);

            if (IsSwitchExist)
            {
                list.ReuseTabsListHeader(this.headerListView, () => this.list.Adapter = this.listAdapter);
            }
            else
            {
                this.list.Adapter = this.listAdapter;
            }
        }

        private void List_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            // The end is reached when the first visible index plus the visible count equals the
            // total, e.g. 40 + 10 = 50 of 50. When HasMore is false, no load is started.
            if (this.infiniteCollection.HasMore && e.FirstVisibleItem + e.VisibleItemCount == e.TotalItemCount)
            {
                GC.Collect();
                this.infiniteCollection.LoadMore.ExecuteIfNotRunning();
            }

            // The first visible index is saved for the check in List_ScrollStateChanged.
            this.currentScrollOfsetForGC = e.FirstVisibleItem;
        }

        private void List_ScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {
            // Taking the absolute value makes scrolling upward count as much as scrolling
            // downward.
            var offset = Math.Abs(this.lastClearedScrollOfsetForGC - this.currentScrollOfsetForGC);
            if (e.ScrollState == ScrollState.Idle && offset > ItemsToClearGC)
            {
                GC.Collect();

                this.lastClearedScrollOfsetForGC = this.currentScrollOfsetForGC;
            }
        }
    }
}
