/*
 * Base activity for a dashboard that shows a view model's items in a list with paging,
 * pull-to-refresh and a segmented control that changes the item order. OnCreate loads the view
 * model, attaches the adapter from GetAdapter, adds a footer loading indicator and installs a
 * Glide pause-on-scroll listener that also relays scroll events. Scrolling to the end calls
 * LoadMoreItems, and scroll stops can force a garbage collection. A segment change flags an order
 * switch: while that load runs, the list shows an empty placeholder and a central indicator
 * instead of the footer, and the real adapter returns when it ends. BindEvents and UnBindEvents
 * add and remove the same five handlers, so they should be called in pairs.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Gestures;
using Nornetix.Core.Presentation;
using ViewModel = Nornetix.Core.Presentation.ViewModel;

namespace Nornetix.UI.Droid.Activities.Base
{
    public abstract class BaseDynamicCollectionDashboardActivity<T> : BaseViewModelActivity<T> where T : ViewModel
    {
        /// <summary>
        /// Minimum distance, in list positions, that the first visible item must travel between two
        /// forced collections in List_ScrollStateChanged.
        /// </summary>
        protected const int ItemsToClearGC = 3;
        /// <summary>
        /// First visible position from the latest scroll event; List_ScrollStateChanged compares it
        /// with the next field.
        /// </summary>
        protected int currentScrollOfsetForGC;
        protected int lastClearedScrollOfsetForGC;
        protected CustomLoadingIndicator loadingIndicator;
        protected LoadingListView list;
        protected BaseAdapter listAdapter;
        protected ExtendedPauseOnScrollListener pauseOnScrollListener;

        protected View headerListView;
        protected AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout swipeContainer;
        protected SegmentedControl segmentedControl;
        /// <summary>
        /// True from a segment change until the next HideLoadingIndicator; it makes the loading
        /// handlers swap the whole list instead of using the footer.
        /// </summary>
        private bool isSwitchOrder = false;

        protected abstract int layoutId { get; }
        protected abstract void ListItemClick(int position);
        protected abstract void RefreshList();
        protected abstract void UpdateOrderMode(int order);
        protected abstract BaseAdapter GetAdapter();
        protected abstract void LoadViewModel();
        protected abstract void LoadMoreItems();
        protected abstract bool HasMoreItems { get; }

        /// <summary>
        /// A non-null header marks a list with a tab/switch header, so adapter swaps go through
        /// ReuseTabsListHeader with that header.
        /// </summary>
        private bool IsSwitchExist => headerListView != null;

        /// <summary>
        /// OnResume assigns this to segmentedControl.SelectedIndex each time; subclasses override
        /// it to choose the shown segment.
        /// </summary>
        protected virtual int GetSelectedSegmentIndex() => -1;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            LoadViewModel();
            SetAdapter();

            View footerItem = LayoutInflater.Inflate(Resource.Layout.listview_footer, null, false);
            list?.InitFooterLoadingIndicator(footerItem);

            pauseOnScrollListener = new ExtendedPauseOnScrollListener(
                Glide.With(this),
                pauseOnScroll: true,
                pauseOnFling: true);
            // The listener is both the scroll listener and the source of the Scroll and
            // ScrollStateChanged events that BindEvents subscribes to.
            list?.SetOnScrollListener(pauseOnScrollListener);
        }

        /// <summary>
        /// Only a Set navigation shows the toolbar menu; a missing extra reads as -1 and hides it.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            var navigationType = Intent.GetIntExtra("navigation.Type", -1);
            CustomToolbar.SetMenuVisible(navigationType == (int)NavigationType.Set);
            segmentedControl.SelectedIndex = GetSelectedSegmentIndex();
            segmentedControl.TintColor = Color.ParseColor(Core.Presentation.Common.UITheme.ColorSchema.StateSwitchBackground);
        }

        protected virtual void BindEvents()
        {
            pauseOnScrollListener.Scroll += List_Scroll;
            pauseOnScrollListener.ScrollStateChanged += List_ScrollStateChanged;
            list.ItemClick += List_ItemClick;
            swipeContainer.Refresh += SwipeContainer_Refresh;
            segmentedControl.CheckedChange += SegmentedControl_CheckedChange;
        }

        protected virtual void UnBindEvents()
        {
            pauseOnScrollListener.Scroll -= List_Scroll;
            pauseOnScrollListener.ScrollStateChanged -= List_ScrollStateChanged;
            list.ItemClick -= List_ItemClick;
            segmentedControl.CheckedChange -= SegmentedControl_CheckedChange;
            swipeContainer.Refresh -= SwipeContainer_Refresh;
        }

        /// <summary>
        /// Replaces the list contents with an ArrayAdapter that has no items, so old rows vanish
        /// while a reordered load runs.
        /// </summary>
        protected void ClearList()
        {
            var adapter = new ArrayAdapter(this, Resource.Layout.list_loading_simple_item);
            if (IsSwitchExist)
            {
                // With a header, the adapter assignment is passed as a callback together with the
                // header view instead of being made directly.
                list.ReuseTabsListHeader(headerListView, () => list.Adapter = adapter);
                return;
            }
            list.Adapter = adapter;
        }

        /// <summary>
        /// Takes a fresh adapter from GetAdapter on every call and keeps it in listAdapter; it runs
        /// in OnCreate and again after an order switch finishes.
        /// </summary>
        protected void SetAdapter()
        {
            listAdapter = GetAdapter();
            if (IsSwitchExist)
            {
                list.ReuseTabsListHeader(headerListView, () => list.Adapter = listAdapter);
                return;
            }
            list.Adapter = listAdapter;
        }

        /// <summary>
        /// Order switch: blank the list and show the central indicator. Normal paging: only the
        /// footer spinner.
        /// </summary>
        protected void ShowLoadingIndicator(object sender, EventArgs e)
        {
            if (isSwitchOrder)
            {
                ClearList();
                loadingIndicator?.ShowLoadingIndicator();
                return;
            }
            list.ShowFooterLoading();
        }

        protected void HideLoadingIndicator(object sender, EventArgs e)
        {
            if (isSwitchOrder)
            {
                loadingIndicator?.HideLoadingIndicator();
                // A new adapter from GetAdapter replaces the blank placeholder that ClearList set;
                // the flag is reset after it, so later loads use the footer again.
                SetAdapter();
                isSwitchOrder = false;
                return;
            }
            list.HideFooterLoading();
        }

        private void SegmentedControl_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            // Set before UpdateOrderMode so that the loading events the new order triggers are
            // handled as an order switch.
            isSwitchOrder = true;
            UpdateOrderMode(segmentedControl.SelectedIndex);
        }

        private void SwipeContainer_Refresh(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            ListItemClick(e.Position);
        }

        private void List_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            // True when the last visible row is the last row, e.g. first 10, visible 5, total 15
            // gives 15 == 15 and loads the next page; it is checked on each scroll event, not only
            // once.
            if (HasMoreItems && e.FirstVisibleItem + e.VisibleItemCount == e.TotalItemCount)
            {
                GC.Collect();
                LoadMoreItems();
            }
            currentScrollOfsetForGC = e.FirstVisibleItem;
        }

        /// <summary>
        /// Collects only when scrolling stops after the list moved more than ItemsToClearGC
        /// positions, e.g. last 0 and current 4 gives 4 &gt; 3 and collects, then current 7 gives 3
        /// and does not.
        /// </summary>
        private void List_ScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {
            var diff = Math.Abs(lastClearedScrollOfsetForGC - currentScrollOfsetForGC);
            if (e.ScrollState == ScrollState.Idle && (diff > ItemsToClearGC))
            {
                GC.Collect(); // During the high-speed scroll, memory is filled quickly, image download is interrupted
                lastClearedScrollOfsetForGC = currentScrollOfsetForGC;
            }
        }
    }
}
