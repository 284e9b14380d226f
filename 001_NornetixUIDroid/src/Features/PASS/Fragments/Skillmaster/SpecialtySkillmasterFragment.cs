/*
 * Shows a specialty's skillmaster map as a vertical list. The view is inflated and given its
 * linear layout first. Once the view is created, the list gets an adapter built over the view
 * model, and bindings keep the screen in step with loading. The load command's state drives the
 * screen's state display, and every change of IsLoaded tells the adapter that the map changed.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.SkillMaster;
using Nornetix.UI.Droid.Adapters.PASS.Skillmaster;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.PASS.Fragments.Skillmaster;

/// <summary>
/// A group's skillmaster map of a specialty (or its milestones): sections, chapters and their
/// techniques; a technique opens its guide.
/// </summary>
[NavigatableFragment(typeof(SpecialtySkillmasterViewModel))]
public class SpecialtySkillmasterFragment : BaseViewModelFragment2<SpecialtySkillmasterViewModel>, INavigationItemHost
{
    private RecyclerView list;
    private SkillmasterTechniqueTreeAdapter adapter;

    public NavigationItem NavigationItem { get; } = new NavigationItem();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.specialty_items_map, container, false);
        list = view.FindViewById<RecyclerView>(Resource.Id.specialtyMapList);
        list.SetLayoutManager(new LinearLayoutManager(Context));
        return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        NavigationItem.Title = ViewModel.Title;
        // The adapter is handed the whole view model rather than a list of items. It is refreshed
        // through NotifyMapChanged, not by being given new data.
        adapter = new SkillmasterTechniqueTreeAdapter(ViewModel);
        list.SetAdapter(adapter);

        Bindings.Add(
            this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
            this.SetBinding(() => ViewModel.IsLoaded).WhenSourceChanges(() => adapter.NotifyMapChanged()));

        // Loading starts only when no load is already running, so creating the view again does not
        // start a second load.
        ViewModel.PreLoad.ExecuteIfNotRunning();
    }
}
