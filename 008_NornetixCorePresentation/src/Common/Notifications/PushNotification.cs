/*
 * Positional record pairing a payload dictionary with the time it was reported.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Common.Notifications
{
	public record PushNotification(DateTime Time, IDictionary<string, string> Data);
}
