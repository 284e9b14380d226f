/*
 * Builds the add-hospital screen on the ProfileEditorFragment base. It shows text fields for
 * country, state, city and hospital name, a Search button, and an empty vertical list. Fields
 * creates that list, and a subscription made in OnCreateView refills it with one button per
 * hospital whenever the view model's Hospitals changes. There is no save step: tapping a
 * hospital's button runs AddHospital with that hospital.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.ProfileUpdate;

/// <summary>
/// Adding a hospital: country, state, city and name to search by, Search, and the hospitals found,
/// a tap on one adds it.
/// </summary>
[NavigatableFragment(typeof(UpdateHospitalAffilationViewModel))]
[KeepModelAlive]
public class UpdateHospitalAffilationFragment : ProfileEditorFragment<UpdateHospitalAffilationViewModel>
{
    private LinearLayout hospitals;

    protected override string EditorTitle => Localizer.Localize("AddHospital");

    protected override ICommand Close => ViewModel.Close;

    /// <summary>
    /// Null because this editor adds hospitals one at a time from the result list, not through a
    /// Save action.
    /// </summary>
    protected override ICommand Save => null;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
    {
        var view = base.OnCreateView(inflater, container, savedInstanceState);
        // The handler writes into hospitals, which only Fields assigns, so this subscription is
        // made after base.OnCreateView has built the view.
        ViewModel.ObserveProperty(x => x.Hospitals, true)
            .Subscribe(found =>
            {
                // Every change replaces all rows rather than merging, so a shorter result leaves
                // no stale buttons behind.
                hospitals.RemoveAllViews();
                foreach (var hospital in found)
                {
                    var row = new Button(Context) { Text = hospital.HospitalName };
                    // The lambda captures this iteration's hospital, so each button adds its own
                    // hospital rather than the last one found.
                    row.Click += (sender, args) => ViewModel.AddHospital.Execute(hospital);
                    hospitals.AddView(row);
                }
            })
            .InScopeOf(Subscriptions);
        return view;
    }

    protected override IEnumerable<View> Fields()
    {
        yield return Text(ViewModel.Country, Localizer.Localize("ProfileCountry"));
        yield return Text(ViewModel.State);
        yield return Text(ViewModel.City, Localizer.Localize("EnterHospitalCity"));
        yield return Text(ViewModel.Query, Localizer.Localize("EnterHospitalName"));
        var search = new Button(Context) { Text = Localizer.Localize("Search") };
        search.Click += (sender, args) => ViewModel.Search.ExecuteIfNotRunning();
        yield return search;
        // The assignment inside yield return keeps a reference to the result container for the
        // Hospitals subscription. It only takes effect when enumeration reaches this point.
        yield return hospitals = new LinearLayout(Context) { Orientation = Orientation.Vertical };
    }
}
