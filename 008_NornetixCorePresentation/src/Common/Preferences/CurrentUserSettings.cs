/*
 * Publishes the settings of the session's current user. The constructor, and each UserChanged
 * event that arrives while a user is set, takes App.UserSettings and pushes this object to a
 * replay subject that holds one value. A late subscriber therefore gets the latest notification at
 * once. A change to no user keeps the previous settings.
 */
using System;
using System.Reactive.Subjects;

using Nornetix.Core.BusinessLogic;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Common.Preferences
{
	public class CurrentUserSettings : ICurrentUserSettings
	{
		private readonly Session session;
		private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
		private UserSettings currentSettings;

		public CurrentUserSettings()
		{
			session = App.Session;
			session.UserChanged += SessionOnUserChangedOrUpdated;
			
			if(session.User != null)
			{
				logger.DebugOnly(() => $"Current user init with {session.User.Id}.");
				
				currentSettings = App.UserSettings;

				settings.OnNext(this);
			}
		}

		private void SessionOnUserChangedOrUpdated(object sender, EventArgs e)
		{
			if(session.User != null)
			{
				logger.DebugOnly(() => $"Current user is changed to {session.User.Id}.");

				currentSettings = App.UserSettings;
				
				settings.OnNext(this);
			}
		}

		public IUserSettings Settings => currentSettings;

		/// <summary>
		/// Field initializers run before the constructor body, so this subject already exists when
		/// the constructor calls OnNext.
		/// </summary>
		private readonly ReplaySubject<ICurrentUserSettings> settings = new ReplaySubject<ICurrentUserSettings>(1);

		public IDisposable Subscribe(IObserver<ICurrentUserSettings> observer) => settings.Subscribe(observer);
	}
}
