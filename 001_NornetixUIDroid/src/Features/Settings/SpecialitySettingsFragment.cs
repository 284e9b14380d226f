/*
 * Shows the home specialty selection in an animated expandable list that has a single section,
 * expanded when the view is created, together with a hint and a Reset button. Tapping a child row
 * selects the item at that child position, and Reset calls the view model's Reset. The selection's
 * Changed event refreshes the whole adapter. Handlers are attached in OnViewCreated and removed in
 * OnDestroyView, so a recreated view never receives them twice.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Settings;
using Nornetix.UI.Droid.Adapters;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Controls.ExpandableListView;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Settings
{
    /// <summary>
    /// The account menu's customize collaboration board: the home dashboard's specialty, chosen
    /// from the site's specialties (CustomizeHomeSpecialitiesAnimatedListAdapter over a
    /// SpecialitySelectionAdapter); Reset goes back to all specialties. The home dashboard reads
    /// the choice when this screen stops.
    /// </summary>
    [NavigatableFragment(typeof(SpecialitySettingsViewModel))]
    public class SpecialitySettingsFragment : BaseViewModelFragment2<SpecialitySettingsViewModel>, INavigationItemHost
    {
        private AnimatedExpandableListView list;
        private Button reset;
        /// <summary>
        /// Kept so that HomeSpecialitySelection_Changed can refresh it.
        /// </summary>
        private CustomizeHomeSpecialitiesAnimatedListAdapter adapter;

        public NavigationItem NavigationItem { get; } = new NavigationItem { Title = Localizer.Localize("CustomizeCollaborationBoard") };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_speciality_settings, container, false);
            // The hint is read once when the view is created and is not followed afterwards.
            view.FindViewById<TextView>(Resource.Id.speciality_settings_hint).Text = ViewModel.HomeSpecialitySelection.Hint;
            list = view.FindViewById<AnimatedExpandableListView>(Resource.Id.speciality_settings_list);
            reset = view.FindViewById<Button>(Resource.Id.speciality_settings_reset);

            // The list adapter gets one section, the specialty selection adapter, along with the
            // view model.
            adapter = new CustomizeHomeSpecialitiesAnimatedListAdapter(
                new List<IExpandableSectionAdapter> { new SpecialitySelectionAdapter((AppCompatActivity)Activity, ViewModel.HomeSpecialitySelection) },
                ViewModel);
            list.SetAdapter(adapter);
            // Group 0 is the only section. It starts expanded so the specialties show at once.
            list.ExpandGroup(0);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            list.ChildClick += List_ChildClick;
            reset.Click += Reset_Click;
            ViewModel.HomeSpecialitySelection.Changed += HomeSpecialitySelection_Changed;
        }

        public override void OnDestroyView()
        {
            list.ChildClick -= List_ChildClick;
            reset.Click -= Reset_Click;
            ViewModel.HomeSpecialitySelection.Changed -= HomeSpecialitySelection_Changed;
            base.OnDestroyView();
        }

        private void List_ChildClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            // Only the child position is used because there is just one group, so child 3 selects
            // Items[3].
            ViewModel.HomeSpecialitySelection.Select(ViewModel.HomeSpecialitySelection.Items[e.ChildPosition]);
        }

        private void Reset_Click(object sender, System.EventArgs e)
        {
            // The list is not refreshed here. Only the selection's Changed event refreshes it.
            ViewModel.Reset();
        }

        /// <summary>
        /// The rows' ticks and the header's preview follow the selection.
        /// </summary>
        private void HomeSpecialitySelection_Changed(object sender, System.EventArgs e)
        {
            // The whole list is redrawn because any row's tick can change.
            adapter.NotifyDataSetChanged();
        }
    }
}
