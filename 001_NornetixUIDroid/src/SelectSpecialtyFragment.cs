/*
 * Fragment that lists specialities in a vertical RecyclerView with one-unit dividers and an
 * adapter built on its view model. When the view is created, a host activity that implements
 * IAdpaterCreatedListener may change the adapter before it is attached. Bindings then show the
 * load command's state on the view and refresh every row when IsLoaded changes.
 */
using Android.OS;
using Android.Views;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Adapters;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Nornetix.UI.Droid
{
    public class SelectSpecialtyFragment : BaseViewModelFragment2<SelectSpecialityViewModel>, INavigationItemHost
    {
        private RecyclerView list;

        /// <summary>
        /// Created once per fragment and exposed to hosts through INavigationItemHost.
        /// </summary>
        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_select_speciality, container, false);
            list = view.FindViewById<RecyclerView>(Resource.Id.list);
            list.SetLayoutManager(new LinearLayoutManager(Context));
            list.AddItemDecoration(Divider.Create(Context, 1, Resource.Color.color_general_border, 1)); 
            return view;    
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var adapter = new SpecialtiesListAdapter(ViewModel);
            // The callback runs before SetAdapter, so the host's changes are in place before the
            // list first binds rows.
            if (Activity is IAdpaterCreatedListener listener)
            {
                listener.OnAdapterCreated(adapter);   
            }
            list.SetAdapter(adapter);
            // Each Load.State change redraws the loading, error or content state of the root view.
            Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                .WhenSourceChanges(() => {
                    View.ShowStateOf(ViewModel.Load); 
                }));
            Bindings.Add(this.SetBinding(() => ViewModel.IsLoaded)
                .WhenSourceChanges(() => {
                    // Refreshes the whole list instead of single items, since IsLoaded only
                    // reports that loading finished.
                    adapter.NotifyDataSetChanged();
                }));
        }

        public override void OnDestroyView()
        {
            list.DispatchDestroy();
            base.OnDestroyView();
        }

        /// <summary>
        /// Implemented by host activities that need the adapter before it is attached; it is found
        /// by checking the fragment's Activity.
        /// </summary>
        public interface IAdpaterCreatedListener
        {
            void OnAdapterCreated(SpecialtiesListAdapter adapter);
        }
    }
}
