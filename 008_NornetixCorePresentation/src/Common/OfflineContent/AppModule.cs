/*
 * Starts or stops the offline topics manager according to the session's current site. Init
 * subscribes once: the site with id "2" resumes updating or loading, and any other site, including
 * none, stops the manager.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Common.OfflineContent
{
	/// <summary>
	/// Provides offline topics infrastructure in common.
	/// </summary>
	public class AppModule : IAppModule
	{
		private readonly IOfflineTopicsManager manager;

		public AppModule(IOfflineTopicsManager manager)
		{
			this.manager = manager;
		}

		public void Init()
		{
			ObserveSite(App.Session)
					.Subscribe(
					async site =>
					{
						if (site?.SiteId != "2")
						{
							manager.Stop();
						}
						else
						{
							await manager.ResumeUpdatingOrLoadingIfNeed();
						}
					});
		}

		/// <summary>
		/// StartWith delivers the current site as soon as Init subscribes, so the manager is set at
		/// once; each later SiteChanged event re-reads session.Site.
		/// </summary>
		private static IObservable<SiteContext> ObserveSite(Session session) => Observable
			.FromEventPattern(
				h => session.SiteChanged += h,
				h => session.SiteChanged -= h)
			.Select(x => session.Site)
			.StartWith(session.Site);
	}
}
