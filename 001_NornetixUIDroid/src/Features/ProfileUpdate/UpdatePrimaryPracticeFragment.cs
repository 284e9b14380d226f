/*
 * Builds the primary practice editor on the ProfileEditorFragment base, with a localized title,
 * Close and UpdatePrimaryPractice. Fields yields nothing until the view model's DataDictionaries
 * is set. OnCreateView subscribes to that property and calls ShowFields on each change, so the
 * text fields, the country and state choices and the logo button appear once the dictionaries
 * arrive.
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
/// The primary practice editor: name, phone, fax, email, website, address, city, zip, country and
/// its state, the logo's editor, and Save; its fields come once the dictionaries load.
/// </summary>
[NavigatableFragment(typeof(UpdatePrimaryPracticeViewModel))]
[KeepModelAlive]
public class UpdatePrimaryPracticeFragment : ProfileEditorFragment<UpdatePrimaryPracticeViewModel>
{
    protected override string EditorTitle => Localizer.Localize("EditPrimaryPractice");

    protected override ICommand Close => ViewModel.Close;

    protected override ICommand Save => ViewModel.UpdatePrimaryPractice;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
    {
        var view = base.OnCreateView(inflater, container, savedInstanceState);
        // Each change of DataDictionaries rebuilds the fields through ShowFields. The subscription
        // is scoped to Subscriptions.
        ViewModel.ObserveProperty(x => x.DataDictionaries, false)
            .Subscribe(_ => ShowFields())
            .InScopeOf(Subscriptions);
        return view;
    }

    protected override IEnumerable<View> Fields()
    {
        // While DataDictionaries is null, yield break returns an empty sequence, so the form shows
        // no fields at all until the subscription above calls ShowFields again.
        if (ViewModel.DataDictionaries == null)
            yield break;
        yield return Text(ViewModel.PrimaryPracticeName);
        yield return Text(ViewModel.PrimaryPracticePhone);
        yield return Text(ViewModel.PrimaryPracticeFax);
        yield return Text(ViewModel.PrimaryPracticeEmail);
        yield return Text(ViewModel.PrimaryPracticeWeb);
        yield return Text(ViewModel.PrimaryPracticeAdd1);
        yield return Text(ViewModel.PrimaryPracticeAdd2);
        yield return Text(ViewModel.PrimaryPracticeCity);
        yield return Text(ViewModel.PrimaryPracticeZip);
        // Country and state are choices rather than free text, and each gets a localized label.
        yield return Choice(ViewModel.PrimaryPracticeCountry, Localizer.Localize("ProfileCountry"));
        yield return Choice(ViewModel.PrimaryPracticeState, Localizer.Localize("PracticeState"));
        var logo = new Button(Context) { Text = Localizer.Localize("PracticeUpdateLogo") };
        // The logo is not a field here. Its button only runs EditLogo with a null parameter.
        logo.Click += (sender, args) => ViewModel.EditLogo.Execute(null);
        yield return logo;
    }
}
