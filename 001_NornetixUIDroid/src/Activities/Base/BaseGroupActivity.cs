using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Helpers.Dashboard;

namespace Nornetix.UI.Droid.Activities.Base
{
    /// <summary>
    /// A group's paged list of items (cases, ...): the toolbar shows ToolbarTitletId, the rows are
    /// built by TViewHolder from ListItemLayoutId, and NotPostedMessagId shows when the loaded list
    /// is empty.
    /// </summary>
    public abstract class BaseGroupActivity<TItem, TViewHolder, TViewModel> : BaseViewModelActivity<TViewModel>
        where TViewHolder : Java.Lang.Object, IViewHolder<TItem>, new()
        where TViewModel : Core.Presentation.ViewModel
    {
        private ListDashboardHelper<TItem, TViewHolder> dashboardHelper;
        private TextView notPostedMessage;

        protected abstract InfiniteCollectionEx<TItem> Collection { get; }

        protected abstract int ListItemLayoutId { get; }

        protected abstract int ToolbarTitletId { get; }

        protected abstract int NotPostedMessagId { get; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_group_list);

            CreateToolbar();
            CustomToolbar.SetMenuVisible(false);
            CustomToolbar.Title = Resources.GetString(ToolbarTitletId);

            notPostedMessage = FindViewById<TextView>(Resource.Id.not_posted_message);
            notPostedMessage.Text = Resources.GetString(NotPostedMessagId);
            notPostedMessage.Visibility = ViewStates.Gone;

            var list = FindViewById<LoadingListView>(Resource.Id.dashboard_list);
            var loadingIndicator = new CustomLoadingIndicator(FindViewById<LinearLayout>(Resource.Id.loadingIndicator));

            // Before Init, which starts the first load, so its end is not missed.
            Collection.LoadMore.End += LoadMore_End;
            dashboardHelper = new ListDashboardHelper<TItem, TViewHolder>(Collection, ListItemLayoutId);
            dashboardHelper.Init(list, loadingIndicator);
            dashboardHelper.BindEvents();
        }

        protected override void OnDestroy()
        {
            Collection.LoadMore.End -= LoadMore_End;
            dashboardHelper.UnbindEvents();
            base.OnDestroy();
        }

        /// <summary>
        /// The message shows only when a load ended with no items and no more pages to ask for.
        /// </summary>
        private void LoadMore_End(object sender, AsyncOperationArgs e)
        {
            var isEmpty = Collection.Items.Count == 0 && !Collection.HasMore;
            notPostedMessage.Visibility = isEmpty ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
