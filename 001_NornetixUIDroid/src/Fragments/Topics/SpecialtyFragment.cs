/*
 * Shows the specialties of a SelectSpecialityViewModel as a vertical RecyclerView list.
 * OnCreateView inflates the layout and wires the adapter, layout manager and divider to the list.
 * OnViewCreated then binds the view model's load state to the view and redraws the list when
 * loading finishes. OnDestroyView calls DispatchDestroy on the list before the base teardown.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Adapters;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Fragments.Topics;

[NavigatableFragment(typeof(Nornetix.Core.Presentation.Topics.SelectSpecialityViewModel))]
public class SpecialtyFragment : BaseViewModelFragment2<Nornetix.Core.Presentation.Topics.SelectSpecialityViewModel>, INavigationItemHost
{
    private SpecialtiesListAdapter _adapter = null!;
    
    private RecyclerView _list = null!;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_select_speciality, container, false);
        
        // The adapter is built from the view model, and it must exist before OnViewCreated runs,
        // because the IsLoaded binding there calls NotifyDataSetChanged on it.
        _adapter = new SpecialtiesListAdapter(ViewModel)
        {
            Icon = Resource.Drawable.Ic_Specialty
        };

        _list = view.FindViewById<RecyclerView>(Resource.Id.list)!;
        _list.SetLayoutManager(new LinearLayoutManager(Context));

        _list.AddItemDecoration(Divider.Create(Context!, 1, 
            Resource.Color.Gray, 1));

        _list.SetAdapter(_adapter);

        return view;
    }

    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        
        // These bindings are added only after base.OnViewCreated. When IsLoaded changes, the whole
        // data set is refreshed rather than individual items.
        Bindings.Add(
            this.SetBinding(() => ViewModel.Load).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
            this.SetBinding(() => ViewModel.IsLoaded).WhenSourceChanges(() => _adapter.NotifyDataSetChanged())
        );
    }

    public override void OnDestroyView()
    {
        // This runs before base.OnDestroyView, so the list is handled before the base class tears
        // the view down.
        _list.DispatchDestroy();
        base.OnDestroyView();
    }

    public NavigationItem NavigationItem { get; } = new();
}
