/*
 * Shows the view model's site name, a change-site button and a ListView over MenuItems.
 * OnViewCreated builds the adapter, subscribes to collection changes, binds the site name and
 * hooks up the taps, and OnDestroyView removes the subscription and the handlers. OnStart asks the
 * view model to refresh every time the fragment starts. Both tap handlers close the activity's
 * drawers before they act.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.SideMenu.MainMenu;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.SideMenu
{
    /// <summary>
    /// The side menu in the left drawer of the root screens: the site, its change-site button and
    /// the menu's items; a tapped item closes the drawer and opens what it opens.
    /// </summary>
    [NavigatableFragment(typeof(SideMenuViewModel))]
    public class SideMenuFragment : BaseViewModelFragment2<SideMenuViewModel>
    {
        private TextView site;
        private Button changeSite;
        private ListView list;
        /// <summary>
        /// Created for each view in OnViewCreated and refreshed by the collection change handler.
        /// </summary>
        private ObservableCollectionAdapter<ReadOnlyObservableCollection<SideMenuItem>, SideMenuItem, ItemViewHolder> adapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_side_menu, container, false);
            site = view.FindViewById<TextView>(Resource.Id.side_menu_site);
            changeSite = view.FindViewById<Button>(Resource.Id.side_menu_change_site);
            list = view.FindViewById<ListView>(Resource.Id.side_menu_list);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The adapter shows ViewModel.MenuItems directly, so a tapped position indexes the
            // same collection.
            adapter = new ObservableCollectionAdapter<ReadOnlyObservableCollection<SideMenuItem>, SideMenuItem, ItemViewHolder>(Activity, ViewModel.MenuItems, Resource.Layout.item_menu_text);
            list.Adapter = adapter;
            ((INotifyCollectionChanged)ViewModel.MenuItems).CollectionChanged += MenuItems_CollectionChanged;

            // The label follows ViewModel.Site, and a null site clears it.
            Bindings.Add(this.SetBinding(() => ViewModel.Site)
                .WhenSourceChanges(() => site.Text = ViewModel.Site?.Name));

            list.ItemClick += List_ItemClick;
            changeSite.Click += ChangeSite_Click;
        }

        /// <summary>
        /// Runs on every start, not once, so the menu is fetched again each time the fragment is
        /// shown.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            // The index (featured items, groups and events) is fetched for the menu's current site.
            ViewModel.Refresh();
        }

        public override void OnDestroyView()
        {
            ((INotifyCollectionChanged)ViewModel.MenuItems).CollectionChanged -= MenuItems_CollectionChanged;
            // With the collection handler removed, later menu changes no longer reach this view's
            // adapter.
            list.ItemClick -= List_ItemClick;
            changeSite.Click -= ChangeSite_Click;
            base.OnDestroyView();
        }

        /// <summary>
        /// The menu is rebuilt when the index arrives, on whichever thread that is.
        /// </summary>
        private void MenuItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Activity is null once the fragment is detached, and the change is then dropped.
            Activity?.RunOnUiThread(() => adapter.NotifyDataSetChanged());
        }

        private void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The drawers are closed before the item runs, so they are asked to close even when
            // the item navigates away.
            CloseDrawers();
            ViewModel.MenuItems[e.Position].Invoke();
        }

        private void ChangeSite_Click(object sender, System.EventArgs e)
        {
            CloseDrawers();
            ViewModel.ChangeSite.Execute(null);
        }

        private void CloseDrawers()
        {
            // Looks up the drawer by id through the activity. If the activity is gone or has no
            // such layout, nothing happens.
            Activity?.FindViewById<DrawerLayout>(Resource.Id.drawer_layout)?.CloseDrawers();
        }

        /// <summary>
        /// One row of the menu: its title.
        /// </summary>
        public class ItemViewHolder : Java.Lang.Object, IViewHolder<SideMenuItem>
        {
            private TextView title;

            public void Initialize(View view)
            {
                // The title view is found once per row view, so UpdateData only sets its text.
                title = view.FindViewById<TextView>(Resource.Id.menu_item_title);
            }

            public void UpdateData(SideMenuItem model)
            {
                title.Text = model.Title;
            }
        }
    }
}
