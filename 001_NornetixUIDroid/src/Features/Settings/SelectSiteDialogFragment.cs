using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Settings;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Settings
{
    /// <summary>
    /// The side menu's change site: the sites with the current one checked; a tapped one is chosen
    /// and its landing page opens, Close leaves the site as it was.
    /// </summary>
    [NavigatableFragment(typeof(SelectSiteDialogModel))]
    public class SelectSiteDialogFragment : BaseViewModelFragment2<SelectSiteDialogModel>
    {
        private SelectSiteFragment.SiteList sites;
        private Button close;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The dialog is shown in its own screen, which closing it ends.
            ViewModel.ModalHandle ??= new ActionModalHandle(() => Activity?.Finish());

            var view = inflater.Inflate(Resource.Layout.fragment_select_site, container, false);
            sites = new SelectSiteFragment.SiteList(Activity, view, ViewModel.Selection);
            close = view.FindViewById<Button>(Resource.Id.select_site_close);
            close.Visibility = ViewStates.Visible;
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            Bindings.Add(sites.Bind());
            close.Click += Close_Click;
        }

        public override void OnDestroyView()
        {
            sites.Unbind();
            close.Click -= Close_Click;
            base.OnDestroyView();
        }

        private void Close_Click(object sender, System.EventArgs e)
        {
            ViewModel.Close.Execute(null);
        }
    }
}
