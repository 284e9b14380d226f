/*
 * Builds a site picker for a modal dialog. The picker navigates without animation and starts on
 * the session's current site, or on null when there is none. When a selection proceeds, the next
 * navigation step runs first and the dialog then closes through ModalHandle, a handle that can be
 * set from outside. The Close command dismisses the dialog without navigating.
 */
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using System.Windows.Input;
using Nornetix.Core.BusinessLogic;
using GalaSoft.MvvmLight.Command;

namespace Nornetix.Core.Presentation.Settings
{
	public class SelectSiteDialogModel : ViewModel, IScreen, ITrackable, IModalViewModel
	{
		public SelectSiteDialogModel(INavigationService navigation)
		{
			var selection = new SiteSelection
			{
				AnimateNavigation = false,
				OnNext = next => WhenBecomeActive(() =>
				{
					// Navigation runs before Close, so the next screen is chosen while the dialog
					// is still open.
					next?.Invoke(navigation);
					ModalHandle?.Close();
				}, false)
			};

			selection.SetSite(App.Session.Site?.SiteId);
			Selection = selection;

			Close = new RelayCommand(() => ModalHandle?.Close(), false);
		}

		public ISiteSelection Selection { get; }

		public ICommand Close { get; }

		public IModalHandle ModalHandle { get; set; }

		public Screen GetScreenInfo()
		{
			return new()
			{
				Name = Nornetix.Core.Infrastructure.Resources.Analytics.SettingsSelectSite
			};
		}
	}
}
