/*
 * Lists the titles of the view model's items in a plain ListView. A tap passes that item's content
 * type to Manage.
 */
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.OfflineContent;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.OfflineContent
{
    /// <summary>
    /// The kinds of content that can be kept offline, one row each; a row opens its manager.
    /// </summary>
    [NavigatableFragment(typeof(OfflineContentMenuViewModel))]
    public class OfflineContentMenuFragment : BaseViewModelFragment2<OfflineContentMenuViewModel>, INavigationItemHost
    {
        private ListView list;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.qbank_test_overview, container, false);
            list = view.FindViewById<ListView>(Resource.Id.list);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The titles are copied once into an array in the order of Items, so a row's position
            // equals its item's index. Later changes to Items do not show.
            list.Adapter = new ArrayAdapter(Context, Resource.Layout.discipline_item, ViewModel.Items.Select(x => x.Title).ToArray());
            // e.Position indexes Items directly, which relies on the array above keeping the same
            // order.
            list.ItemClick += (sender, e) => ViewModel.Manage(ViewModel.Items[e.Position].ContentType);
        }
    }
}
