/*
 * Builds the account drawer from fragment_profile and ties it to ProfileViewModel. Two bindings
 * post the user's name and the product tier to the UI thread, a collection-changed handler redraws
 * the menu list, and click handlers pass menu rows, the tier banner and sign-out to the model.
 * OnCreateView must run before OnViewCreated, which reads the view fields it fills. OnDestroyView
 * removes the handlers that OnViewCreated added, so a recreated view does not raise them twice.
 * Each start refreshes the model, and the bindings carry the new values to the views.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Account;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Account
{
    /// <summary>
    /// The account menu in the right drawer of the root screens: the user, the membership banner,
    /// the menu's items and sign out, which opens the sign-in screen.
    /// </summary>
    [NavigatableFragment(typeof(ProfileViewModel))]
    public class ProfileFragment : BaseViewModelFragment2<ProfileViewModel>
    {
        /// <summary>
        /// Found once in OnCreateView and used by the bindings and handlers; each new view
        /// reassigns them, so they always point at the current layout.
        /// </summary>
        private TextView name;
        private View product;
        private TextView productStatus;
        private TextView productSubStatus;
        private TextView productExtra;
        private ListView list;
        private Button logout;
        /// <summary>
        /// Renders ViewModel.MenuItems one row per item through ItemViewHolder; it is made in
        /// OnViewCreated and redrawn by MenuItems_CollectionChanged.
        /// </summary>
        private ObservableCollectionAdapter<ReadOnlyObservableCollection<ProfileMenuItem>, ProfileMenuItem, ItemViewHolder> adapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_profile, container, false);
            name = view.FindViewById<TextView>(Resource.Id.profile_name);
            product = view.FindViewById(Resource.Id.profile_product);
            productStatus = view.FindViewById<TextView>(Resource.Id.profile_product_status);
            productSubStatus = view.FindViewById<TextView>(Resource.Id.profile_product_substatus);
            productExtra = view.FindViewById<TextView>(Resource.Id.profile_product_extra);
            list = view.FindViewById<ListView>(Resource.Id.profile_menu_list);
            logout = view.FindViewById<Button>(Resource.Id.profile_logout);
            logout.Text = Localizer.Localize("Logout");
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Rows use item_menu_text and are filled by ItemViewHolder; the adapter and the
            // subscription below are set up together so that changes to the menu reach the list.
            adapter = new ObservableCollectionAdapter<ReadOnlyObservableCollection<ProfileMenuItem>, ProfileMenuItem, ItemViewHolder>(Activity, ViewModel.MenuItems, Resource.Layout.item_menu_text);
            list.Adapter = adapter;
            ((INotifyCollectionChanged)ViewModel.MenuItems).CollectionChanged += MenuItems_CollectionChanged;

            // Both updates go through RunOnUiThread, so they touch the views on the UI thread
            // whichever thread raises the change; Activity?. skips them once the fragment is
            // detached and Activity is null. A null User leaves the name empty.
            Bindings.Add(
                this.SetBinding(() => ViewModel.User)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(() => name.Text = ViewModel.User?.FullName)),
                this.SetBinding(() => ViewModel.ProductTier)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(UpdateProduct)));

            // Named methods rather than lambdas, so OnDestroyView can remove exactly these
            // handlers.
            list.ItemClick += List_ItemClick;
            logout.Click += Logout_Click;
            product.Click += Product_Click;
        }

        public override void OnStart()
        {
            base.OnStart();
            // The user and the membership are asked for again; the menu follows the session.
            ViewModel.Refresh();
        }

        /// <summary>
        /// Undoes OnViewCreated's subscriptions before the base call; without it the model's
        /// collection would keep calling this fragment after its view is gone.
        /// </summary>
        public override void OnDestroyView()
        {
            ((INotifyCollectionChanged)ViewModel.MenuItems).CollectionChanged -= MenuItems_CollectionChanged;
            list.ItemClick -= List_ItemClick;
            logout.Click -= Logout_Click;
            product.Click -= Product_Click;
            base.OnDestroyView();
        }

        /// <summary>
        /// Runs on the UI thread through the ProductTier binding. Visible decides whether the
        /// banner shows, and the three texts are set either way.
        /// </summary>
        private void UpdateProduct()
        {
            var tier = ViewModel.ProductTier;
            product.SetVisibleOrGone(tier.Visible);
            productStatus.Text = tier.StatusText;
            productSubStatus.Text = tier.SubStatusText;
            productExtra.Text = tier.StatusExtraText;
        }

        /// <summary>
        /// Any change, whatever its action, redraws the whole list; the redraw is posted to the UI
        /// thread and dropped when Activity is null.
        /// </summary>
        private void MenuItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Activity?.RunOnUiThread(() => adapter.NotifyDataSetChanged());
        }

        /// <summary>
        /// The drawer closes before the command runs, so a command that navigates does not leave it
        /// open. e.Position indexes MenuItems directly, so the list and the collection must keep
        /// the same order; an item without a command only closes the drawer.
        /// </summary>
        private void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            CloseDrawers();
            ViewModel.MenuItems[e.Position].Command?.Execute(null);
        }

        /// <summary>
        /// A tier without a command makes the banner tap do nothing.
        /// </summary>
        private void Product_Click(object sender, EventArgs e)
        {
            ViewModel.ProductTier.Command?.Execute(null);
        }

        /// <summary>
        /// Signing out ends the session, then the sign-in screen takes the place of the app's
        /// screens.
        /// </summary>
        private async void Logout_Click(object sender, EventArgs e)
        {
            // Navigation waits for Logout to finish, so the sign-in screen appears only after the
            // session has ended; the navigation service is resolved from ObjectFactory at that
            // moment.
            CloseDrawers();
            await ViewModel.Logout();
            ObjectFactory.Instance.Get<INavigationService>().ShowLogin(NavOptions.ImmediateSet());
        }

        private void CloseDrawers()
        {
            // Looks up the drawer layout in the hosting activity and closes all its drawers; it
            // does nothing when the fragment is detached or the activity has no drawer_layout.
            Activity?.FindViewById<DrawerLayout>(Resource.Id.drawer_layout)?.CloseDrawers();
        }

        /// <summary>
        /// One row of the menu: its title.
        /// </summary>
        public class ItemViewHolder : Java.Lang.Object, IViewHolder<ProfileMenuItem>
        {
            private TextView title;

            /// <summary>
            /// Must run before UpdateData, which uses the title found here; rebinding a row then
            /// only sets text.
            /// </summary>
            public void Initialize(View view)
            {
                title = view.FindViewById<TextView>(Resource.Id.menu_item_title);
            }

            public void UpdateData(ProfileMenuItem model)
            {
                title.Text = model.Title;
            }
        }
    }
}
