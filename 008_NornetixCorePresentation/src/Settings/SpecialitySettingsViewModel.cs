/*
 * Edits the default home and cases specialties stored in the session's site settings. Each of the
 * two single-choice selections offers the site's specialties plus an Unspecified entry. Each
 * selection is preset from the stored setting and writes its choice back on every change. When the
 * screen stops, a SettingsChangedMessage is sent through the messenger.
 */
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common.Selections;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.Settings
{
	public class SpecialitySettingsViewModel : ViewModel, IScreen, ITrackable
	{
		#region Dependencies

		private readonly IMessenger _messenger;

		#endregion

		public SpecialitySettingsViewModel(IMessenger messenger)
		{
			_messenger = messenger;
			_all = App.Session.Site.Specialties;

			var settings = App.Session.SiteSettings;

			HomeSpecialitySelection = CreateSpecialitySelection(Localizer.Localize("CollaborationBoard"));
			HomeSpecialitySelection.Hint = Localizer.Localize("Settings_Home_Speciality_Hint");
			HomeSpecialitySelection.Select(GetById(settings.DefaultHomeSpecialty));
			// The handler is attached after the initial Select, so presetting the value does not
			// write to the settings through this handler.
			HomeSpecialitySelection.Changed += (sender, args) =>
			{
				// Stores the first selected item's Id, or null when nothing is selected.
				settings.DefaultHomeSpecialty = HomeSpecialitySelection.SelectedItems.FirstOrDefault()?.Id;
			};

			CaseSpecialitySelection = CreateSpecialitySelection(Localizer.Localize("Cases"));
			CaseSpecialitySelection.Select(GetById(settings.DefaultCasesSpecialty));
			CaseSpecialitySelection.Changed += (sender, args) =>
			{
				settings.DefaultCasesSpecialty = CaseSpecialitySelection.SelectedItems.FirstOrDefault()?.Id;
			};
		}

		#region Properties

		public Selection<Speciality> HomeSpecialitySelection { get; }

		public Selection<Speciality> CaseSpecialitySelection { get; }

		private readonly IReadOnlyList<Speciality> _all;

		#endregion

		protected override void OnStop()
		{
			_messenger.Send(new SettingsChangedMessage());
		}

		public void Reset()
		{
			// Only the home selection goes back to Unspecified; the cases selection keeps its
			// current value.
			HomeSpecialitySelection.Select(Speciality.Unspecified);
		}

		#region Private methods

		private Selection<Speciality> CreateSpecialitySelection(string name)
		{
			// Union puts Unspecified first and drops any duplicate entries by default equality.
			var specialitiesWithUnspecified = new[] { Speciality.Unspecified }.Union(_all).ToArray();
			return new Selection<Speciality>(new SingleItemSelectionEngine<Speciality>(), Speciality.EqualityComparer)
			{
				Name = name,
				Items = specialitiesWithUnspecified,
				ItemPreview = x => x.Title,
			};
		}

		private Speciality GetById(string id)
		{
			// A null or empty id maps to Unspecified, while an id that is not in the site's list
			// gives null.
			return string.IsNullOrEmpty(id) ? Speciality.Unspecified : _all.FirstOrDefault(x => x.Id == id);
		}

		#endregion

		#region Implementation of ITrackable

		public Screen GetScreenInfo()
		{
			return new Screen { Name = Infrastructure.Resources.Analytics.SettingsCustomizeHome };
		}

		#endregion
	}
}
