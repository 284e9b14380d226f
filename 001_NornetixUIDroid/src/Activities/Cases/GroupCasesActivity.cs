/*
 * Lists a group's cases by filling in the hooks of the base group screen. These hooks supply the
 * view-model collection to page through, the layout resource, the toolbar title and the message
 * resource.
 */
using Android.App;
using Android.Content.PM;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Groups;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Adapters.Cases;

namespace Nornetix.UI.Droid.Activities.Cases
{
    [Activity(Label = "GroupCasesActivity", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    [NavigatableActivity(typeof(GroupCasesViewModel))]
    public class GroupCasesActivity : BaseGroupActivity<CaseBrief, CaseViewHolder, GroupCasesViewModel>
    {
        /// <summary>
        /// Cases come from the view model's CaseCollection, a paged InfiniteCollectionEx of
        /// CaseBrief items.
        /// </summary>
        protected override InfiniteCollectionEx<CaseBrief> Collection => ViewModel.CaseCollection;

        protected override int ListItemLayoutId => Resource.Layout.activity_dashboard;

        /// <summary>
        /// Uses the same title string as the cases dashboard.
        /// </summary>
        protected override int ToolbarTitletId => Resource.String.CASESTOTALTEXT;

        protected override int NotPostedMessagId => Resource.String.youhavnotpostedacase;
    }
}
