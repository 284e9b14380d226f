/*
 * Supplies the intro editor's fields to the profile editor base, along with its title and its
 * close and save commands. No fields are given until DataDictionaries is set, and each later
 * change of DataDictionaries calls ShowFields. Fields is a lazy iterator, so the null check runs
 * when the base enumerates it, not when Fields is called. Each enumeration makes new field views.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Android.Views;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.ProfileUpdate;

/// <summary>
/// The intro editor: names, account email, title, specialty, position and path (or industry),
/// country, time zone and practice city and website; its fields come once the dictionaries load.
/// </summary>
[NavigatableFragment(typeof(UpdateBasicDataViewModel))]
[KeepModelAlive]
public class UpdateBasicDataFragment : ProfileEditorFragment<UpdateBasicDataViewModel>
{
    protected override string EditorTitle => Localizer.Localize("EditIntro");

    protected override ICommand Close => ViewModel.Close;

    protected override ICommand Save => ViewModel.UpdateBasicData;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
    {
        var view = base.OnCreateView(inflater, container, savedInstanceState);
        // Watches DataDictionaries so that the fields are shown once the dictionaries arrive and
        // Fields starts yielding them.
        ViewModel.ObserveProperty(x => x.DataDictionaries, false)
            .Subscribe(_ => ShowFields())
            .InScopeOf(Subscriptions);
        return view;
    }

    protected override IEnumerable<View> Fields()
    {
        // Before the dictionaries load, the form is entirely empty: not even the plain text fields
        // are given.
        if (ViewModel.DataDictionaries == null)
            yield break;
        yield return Text(ViewModel.FirstName);
        yield return Text(ViewModel.MiddleName);
        yield return Text(ViewModel.LastName);
        yield return Text(ViewModel.InformalFirstName);
        yield return Text(ViewModel.AccountEmail);
        yield return Choice(ViewModel.ProfileTitle, "Title");
        yield return Choice(ViewModel.Specialty, Localizer.Localize("Specialty"));
        yield return Choice(ViewModel.SubSpecialty, "Subspecialty");
        yield return Choice(ViewModel.Position, Localizer.Localize("Position"));
        yield return Choice(ViewModel.ProfessionalPath, Localizer.Localize("ProfessionalPath"));
        yield return Choice(ViewModel.ProfessionalLevel, Localizer.Localize("ProfessionalLevel"));
        yield return Choice(ViewModel.IndustryType, "Industry type");
        yield return Choice(ViewModel.Country, Localizer.Localize("ProfileCountry"));
        yield return Choice(ViewModel.Timezone, Localizer.Localize("TimeZone"));
        yield return Text(ViewModel.PrimaryPractice);
        yield return Text(ViewModel.PracticeWebSite);
    }
}
