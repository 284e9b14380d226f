/*
 * Shows a ListView of the sites from the view model's selection, checks the selected one and sends
 * a tapped site to the selection's command. The work lives in SiteList. The fragment creates it in
 * OnCreateView, adds its bindings to the fragment's Bindings in OnViewCreated and unhooks its
 * click handler in OnDestroyView. SiteList depends only on ISiteSelection's Sites, Busy,
 * SelectedIndex and SelectCommand, and SiteViewHolder fills each row with a site's name and tip.
 */
using System.Collections.ObjectModel;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Settings;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Settings
{
    /// <summary>
    /// The site choice after sign-in when no site is chosen: the sites, a tapped one chosen, then
    /// the landing page opens.
    /// </summary>
    [NavigatableFragment(typeof(SelectSiteViewModel))]
    public class SelectSiteFragment : BaseViewModelFragment2<SelectSiteViewModel>, INavigationItemHost
    {
        /// <summary>
        /// Created again for each view in OnCreateView, so it always refers to the current view's
        /// list.
        /// </summary>
        private SiteList sites;

        public NavigationItem NavigationItem { get; } = new NavigationItem { Title = Localizer.Localize("ChooseDefaultSite") };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_select_site, container, false);
            // Constructing the list only builds it; nothing follows the selection until Bind runs
            // in OnViewCreated.
            sites = new SiteList(Activity, view, ViewModel.Selection);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The bindings are kept in the base fragment's Bindings list.
            Bindings.Add(sites.Bind());
        }

        public override void OnDestroyView()
        {
            // Removes only the click handler. The bindings stay in Bindings.
            sites.Unbind();
            base.OnDestroyView();
        }

        /// <summary>
        /// The sites of a selection in a list (the chosen one checked), a tap choosing one, and
        /// the progress while the choice is applied; the site choice and the change-site dialog
        /// share it.
        /// </summary>
        public class SiteList
        {
            private readonly Activity activity;
            private readonly ISiteSelection selection;
            private readonly ListView list;
            private readonly View busy;

            public SiteList(Activity activity, View view, ISiteSelection selection)
            {
                this.activity = activity;
                this.selection = selection;
                // The title uses the same localized key as the fragment's navigation title.
                view.FindViewById<TextView>(Resource.Id.select_site_title).Text = Localizer.Localize("ChooseDefaultSite");
                list = view.FindViewById<ListView>(Resource.Id.select_site_list);
                busy = view.FindViewById(Resource.Id.select_site_busy);
                // Single choice mode lets SetItemChecked show exactly one checked row.
                list.ChoiceMode = ChoiceMode.Single;
                // The adapter shows selection.Sites directly, so a tapped position indexes the
                // same collection.
                list.Adapter = new ObservableCollectionAdapter<ReadOnlyObservableCollection<SiteInfo>, SiteInfo, SiteViewHolder>(activity, selection.Sites, Resource.Layout.item_site);
                list.ItemClick += List_ItemClick;
            }

            /// <summary>
            /// Returns two bindings for the caller to keep. Each handler runs through RunOnUiThread
            /// because the list and the busy view may only be changed on the UI thread.
            /// </summary>
            public Binding[] Bind() => new Binding[]
            {
                selection.SetBinding(() => selection.Busy)
                    .WhenSourceChanges(() => activity.RunOnUiThread(() =>
                    {
                        // While Busy is true the busy view shows and the list is disabled, so a
                        // second tap can't start another selection.
                        busy.SetVisibleOrGone(selection.Busy);
                        list.Enabled = !selection.Busy;
                    })),
                selection.SetBinding(() => selection.SelectedIndex)
                    .WhenSourceChanges(() => activity.RunOnUiThread(() => list.SetItemChecked(selection.SelectedIndex ?? -1, selection.SelectedIndex != null))),
            };

            public void Unbind()
            {
                // Only the click handler is removed here. Bind's bindings are held by whoever
                // called it.
                list.ItemClick -= List_ItemClick;
            }

            private void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
            {
                // The tapped site is passed as the command parameter, looked up by position in the
                // same collection the adapter shows.
                selection.SelectCommand.Execute(selection.Sites[e.Position]);
            }
        }

        /// <summary>
        /// One site: its name and whom it is for.
        /// </summary>
        public class SiteViewHolder : Java.Lang.Object, IViewHolder<SiteInfo>
        {
            private TextView name;
            private TextView tip;

            public void Initialize(View view)
            {
                // The subviews are looked up once per row view, so UpdateData only sets text.
                name = view.FindViewById<TextView>(Resource.Id.site_name);
                tip = view.FindViewById<TextView>(Resource.Id.site_tip);
            }

            public void UpdateData(SiteInfo model)
            {
                name.Text = model.Name;
                tip.Text = model.Tip;
            }
        }
    }
}
