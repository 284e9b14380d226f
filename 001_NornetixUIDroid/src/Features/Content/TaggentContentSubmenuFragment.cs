/*
 * Lists the content kinds that have tagged items and opens the chosen kind's tagged items. The
 * adapter draws each submenu item from its own ToString. A binding on the load command's state
 * shows loading and errors over the view. A tap reads the item at the tapped position and asks the
 * navigation service to show that kind's items, passing its type and title.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Content;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Content
{
    /// <summary>
    /// The tagged content menu: one row per content kind with its count ("Cards (12)"); a tap opens
    /// that kind's tagged items.
    /// </summary>
    public class TaggentContentSubmenuFragment : BaseViewModelFragment2<TaggentContentSubmenuViewModel>
    {
        private ListView list;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_taggedContent_submenu, container, false);

            list = view.FindViewById<ListView>(Resource.Id.taggedContent_submenu_list);
            list.Adapter = new DynamicCollectionAdapter<TaggentContentSubmenuItem, SubmenuItemViewHolder>(ViewModel.Items, Resource.Layout.ListItemText);
            list.ItemClick += List_ItemClick;

            // Made here rather than in OnViewCreated, so it uses the local view instead of the
            // fragment's View property, which is still unset while OnCreateView runs.
            Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                             .WhenSourceChanges(() => view.ShowStateOf(ViewModel.Load)));

            return view;
        }

        public override void OnDestroyView()
        {
            // Removed here to match where OnCreateView added it, so a list from an old view stops
            // calling into this fragment.
            list.ItemClick -= List_ItemClick;
            base.OnDestroyView();
        }

        private void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The tapped position indexes Items directly, which holds while the list has no header
            // rows.
            var item = ViewModel.Items[e.Position];
            ObjectFactory.Instance.Get<INavigationService>().ShowTaggedItems(item.ItemType, item.Title);
        }

        /// <summary>
        /// A menu row: the kind's title with its count.
        /// </summary>
        private class SubmenuItemViewHolder : Java.Lang.Object, IViewHolder<TaggentContentSubmenuItem>
        {
            private TextView text;

            public void Initialize(View view)
            {
                text = view.FindViewById<TextView>(Resource.Id.TextItem);
            }

            public void UpdateData(TaggentContentSubmenuItem model)
            {
                text.Text = model.ToString();
            }
        }
    }
}
