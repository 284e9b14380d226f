/*
 * Shows one content kind's tagged items with their column headers and a count, and lets the user
 * change tags and save. The list's adapter reads the view model's item collection and gives every
 * row holder the view model. Each check box reads and writes its item's tag state through that
 * view model. Scrolling to the last row asks for the next page while more remain. Bindings show
 * the page loading, the save state and the count, and the click and scroll handlers added with the
 * view are removed when it is destroyed.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Sponsors;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Content
{
    /// <summary>
    /// The tagged items of one kind: the kind's column headers and count, one row per item (its id,
    /// title and parent, and its tag, which the user can take off or put back), paged as the list
    /// scrolls; Clear all untags every row, and Save sends the untags.
    /// </summary>
    [NavigatableFragment(typeof(TaggentContentDashboardViewModel))]
    public class TaggentContentDashboardFragment : BaseViewModelFragment2<TaggentContentDashboardViewModel>, INavigationItemHost
    {
        private TextView idHeader;
        private TextView titleHeader;
        private TextView count;
        private ListView list;
        private Button clearButton;
        private Button saveButton;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_taggedContent_dashboard, container, false);
            idHeader = view.FindViewById<TextView>(Resource.Id.taggedContent_id_header);
            titleHeader = view.FindViewById<TextView>(Resource.Id.taggedContent_title_header);
            count = view.FindViewById<TextView>(Resource.Id.taggedContent_count);
            clearButton = view.FindViewById<Button>(Resource.Id.taggedContent_clear_button);
            saveButton = view.FindViewById<Button>(Resource.Id.taggedContent_save_button);
            list = view.FindViewById<ListView>(Resource.Id.taggedContent_list);

            idHeader.Text = ViewModel.IdDescription;
            titleHeader.Text = ViewModel.TitleDescription;
            clearButton.Text = Localizer.Localize("ClearAllTags");
            saveButton.Text = Localizer.Localize("SaveTagsChanges");
            list.Adapter = new DynamicCollectionAdapter<ContentItemModel, TaggedItemViewHolder>(
                ViewModel.Items.Items, Resource.Layout.item_tagged_content, initHolder: holder => holder.Dashboard = ViewModel);

            clearButton.Click += ClearButton_Click;
            saveButton.Click += SaveButton_Click;
            list.Scroll += List_Scroll;
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Bindings.Add(this.SetBinding(() => ViewModel.Items.LoadMore.State)
                .WhenSourceChanges(() => View.ShowMainLoadingOf(ViewModel.Items)));
            Bindings.Add(this.SetBinding(() => ViewModel.SaveChanges.State)
                .WhenSourceChanges(() => View.ShowStateOf(ViewModel.SaveChanges)));
            Bindings.Add(this.SetBinding(() => ViewModel.Count)
                .WhenSourceChanges(() => count.Text = ViewModel.Count.ToString()));
        }

        public override void OnDestroyView()
        {
            // Removed here to match where OnCreateView added them, so a later view does not leave
            // the old controls calling into this fragment.
            clearButton.Click -= ClearButton_Click;
            saveButton.Click -= SaveButton_Click;
            list.Scroll -= List_Scroll;
            base.OnDestroyView();
        }

        private void ClearButton_Click(object sender, System.EventArgs e)
        {
            ViewModel.ClearAllTags();
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            ViewModel.SaveChanges.ExecuteIfNotRunning();
        }

        private void List_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            // Example: a first visible row of 10 with 8 rows visible out of 18 gives 10 + 8 = 18,
            // the end of the list, so the next page is asked for. Scroll keeps firing while the
            // end stays visible, hence ExecuteIfNotRunning.
            if (ViewModel.Items.HasMore && e.FirstVisibleItem + e.VisibleItemCount == e.TotalItemCount)
            {
                ViewModel.Items.LoadMore.ExecuteIfNotRunning();
            }
        }

        /// <summary>
        /// A tagged item's row: its id, title and parent, and its tag box.
        /// </summary>
        private class TaggedItemViewHolder : Java.Lang.Object, IViewHolder<ContentItemModel>
        {
            private TextView id;
            private TextView title;
            private TextView parent;
            private CheckBox tag;
            /// <summary>
            /// The item bound last. Recycled rows are rebound through UpdateData, so this changes
            /// as the list scrolls.
            /// </summary>
            private ContentItemModel model;

            public TaggentContentDashboardViewModel Dashboard { get; set; }

            public void Initialize(View view)
            {
                id = view.FindViewById<TextView>(Resource.Id.taggedContent_item_id);
                title = view.FindViewById<TextView>(Resource.Id.taggedContent_item_title);
                parent = view.FindViewById<TextView>(Resource.Id.taggedContent_item_parent);
                tag = view.FindViewById<CheckBox>(Resource.Id.taggedContent_item_tag);
                tag.Text = Localizer.Localize("Tag");
                // Read at tap time, so the box follows the item bound last.
                tag.Click += (sender, args) => Dashboard.ToggleTagState(model.ItemInfo, tag.Checked);
            }

            public void UpdateData(ContentItemModel model)
            {
                this.model = model;
                id.Text = model.ItemInfo.VisibleId;
                title.Text = model.ItemInfo.ContentTitle;
                parent.Text = model.ItemInfo.Parent?.Title;
                parent.GoneIfEmpty();
                // Checked comes from the view model on every bind, so a recycled box never keeps
                // the previous item's state.
                tag.Checked = Dashboard.IsItemTagged(model.ItemInfo);
            }
        }
    }
}
