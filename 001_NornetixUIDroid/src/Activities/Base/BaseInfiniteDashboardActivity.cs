/*
 * Dashboard activity whose list is fed by an InfiniteCollectionEx that loads pages through its
 * LoadMore command. The view model is loaded by running that command for the first page, the
 * adapter wraps the collection with TViewHolder rows, and paging continues while HasMore is true.
 * A one-time Done handler redraws the list after the first page and then detaches. BindEvents
 * makes each later LoadMore start and finish show and hide the base loading indicators.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Gestures;

namespace Nornetix.UI.Droid.Activities.Base
{
    public abstract class BaseInfiniteDashboardActivity<T, TItemModel, TViewHolder> :
        BaseDynamicCollectionDashboardActivity<T>
        where T : ViewModel, IHasTypedPayload
        where TItemModel : class
        where TViewHolder : Java.Lang.Object, IViewHolder<TItemModel>, new()
    {
        /// <summary>
        /// Supplied by the subclass; the adapter, paging and loading events all use this instance,
        /// so it should be the same object on every read.
        /// </summary>
        protected abstract InfiniteCollectionEx<TItemModel> infiniteCollection { get; }
        protected override bool HasMoreItems => infiniteCollection.HasMore;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            View footerItem = LayoutInflater.Inflate(Resource.Layout.listview_footer, null, false);
            this.list.InitFooterLoadingIndicator(footerItem);

            this.pauseOnScrollListener = new ExtendedPauseOnScrollListener(
                Glide.With(this),
                pauseOnScroll: true,
                pauseOnFling: true);
            this.list.SetOnScrollListener(this.pauseOnScrollListener);
        }

        protected override void LoadViewModel()
        {
            // Subscribed before the command runs so that the first Done event is not missed.
            infiniteCollection.LoadMore.Done += LoadMore_Done;
            // Uses the same call as LoadMoreItems, so the first page and later pages go through
            // one command.
            infiniteCollection.LoadMore.ExecuteIfNotRunning(forwardErrors: false);
        }

        protected override BaseAdapter GetAdapter()
            => new InfiniteCollectionExAdapter<TItemModel, InfiniteCollectionEx<TItemModel>, TViewHolder>(
               infiniteCollection, layoutId, initHolder: null);

        protected override void LoadMoreItems()
        {
            this.infiniteCollection.LoadMore.ExecuteIfNotRunning(forwardErrors: false);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs after the base OnResume, so the menu stays hidden even for a Set navigation.
            CustomToolbar.SetMenuVisible(false);
        }

        protected override void BindEvents()
        {
            base.BindEvents();
            infiniteCollection.LoadMore.Done += HideLoadingIndicator;
            infiniteCollection.LoadMore.Start += ShowLoadingIndicator;
        }

        protected override void UnBindEvents()
        {
            base.UnBindEvents();
            infiniteCollection.LoadMore.Done -= HideLoadingIndicator;
            infiniteCollection.LoadMore.Start -= ShowLoadingIndicator;
        }

        /// <summary>
        /// Handles the first page only: it rebuilds the adapter from the loaded collection and then
        /// unsubscribes, so later pages are handled by HideLoadingIndicator.
        /// </summary>
        private void LoadMore_Done(object sender, EventArgs e)
        {
            this.loadingIndicator?.HideLoadingIndicator();
            this.ClearList();
            this.SetAdapter();
            infiniteCollection.LoadMore.Done -= LoadMore_Done;
        }
    }
}
