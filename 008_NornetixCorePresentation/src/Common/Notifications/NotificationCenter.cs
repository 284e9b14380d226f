/*
 * Turns raw push payloads into PushNotification events on NotificationReceived, stamping each with
 * the time from UtcNow; null or empty payloads are logged and dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Common.Notifications
{
	public class NotificationCenter : INotificationCenter
	{
		public IObservable<PushNotification> NotificationReceived => this.lastNotification;
		/// <summary>
		/// A plain Subject, so only subscribers present when Report runs receive the notification.
		/// </summary>
		private readonly ISubject<PushNotification> lastNotification = new Subject<PushNotification>();
		private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

		public void Report(IDictionary<string, string> data)
		{
			if (data is null || !data.Any())
			{
				this.logger.Debug("Received message has wrong parameters.");
				return;
			}

			this.logger.Debug("Message received.");
			this.lastNotification.OnNext(new PushNotification(new UtcNow().DateTime, data));
		}
	}
}
