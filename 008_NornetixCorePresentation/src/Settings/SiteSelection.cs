/*
 * Lists the available sites and switches the session to the one the user picks. A selected site is
 * marked at once, then the session site is set and the landing-page navigation is resolved and
 * handed to OnNext. If either step throws, the previous selection is restored and the error is
 * handled. Busy is true while the switch runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.Infrastructure;

namespace Nornetix.Core.Presentation.Settings
{
	public class SiteSelection : ObservableObject, ISiteSelection
	{
		internal bool AnimateNavigation { get; set; }

		internal Action<Action<INavigationService>> OnNext { get; set; }

		public SiteSelection()
		{
			_sites = BusinessLogic.Sites.GetAll().ToList();
			Sites = new(new ObservableCollection<BusinessLogic.SiteInfo>(_sites));
			// CanExecute always returns true, so a new selection can start even while Busy.
			SelectCommand = new RelayCommand<BusinessLogic.SiteInfo>(async site => await ExecuteSelectSiteCommand(site), _ => true, false);
		}

		private async Task ExecuteSelectSiteCommand(BusinessLogic.SiteInfo site)
		{
			Busy = true;
			// Saved so the selected index can be rolled back if the switch fails.
			var current = SelectedIndex;
			SetSite(site.Id);

			Action<INavigationService> next = null;

			try
			{
				await BusinessLogic.App.Session.SetSite(site.Id);
				next = await NavigationServiceExtensions.ResolveLandingPageNavigation(AnimateNavigation);
			}
			catch (Exception error)
			{
				SelectedIndex = current;
				ExceptionHandler.Handle(error, true);
			}
			finally
			{
				Busy = false;
			}

			// OnNext runs only after Busy is cleared and only when a navigation was resolved; if
			// no handler is set, that navigation is dropped.
			if (next != null)
				OnNext?.Invoke(next);
		}

		private readonly List<BusinessLogic.SiteInfo> _sites;

		private bool _busy;

		public ReadOnlyObservableCollection<BusinessLogic.SiteInfo> Sites { get; }

		public bool Busy
		{
			get => _busy;
			private set => SetAndRaiseIfChanged(ref _busy, value);
		}

		private int? _selectedIndex;

		public int? SelectedIndex
		{
			get => _selectedIndex;
			internal set => SetAndRaiseIfChanged(ref _selectedIndex, value);
		}

		public ICommand SelectCommand { get; }

		public void SetSite(string siteId)
		{
			var i = _sites.FindIndex(x => x.Id == siteId);
			// An unknown Id clears the selection to null rather than keeping the old index.
			SelectedIndex = i < 0 ? default(int?) : i;
		}
	}
}
