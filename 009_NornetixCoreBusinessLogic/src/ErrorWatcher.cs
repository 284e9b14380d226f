/*
 * Reports errors and log messages to App Center Crashes, tagging each with the environment and,
 * when a session storage can be resolved, the current user and site ids. Start picks the app
 * secret and registers a callback that attaches those same properties to crash reports as a
 * session.txt text file. It then starts App Center with Analytics and Crashes and forwards
 * unobserved task exceptions to TrackError. The session storage is looked up lazily from the
 * object factory and cached once found.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Text;
using Nornetix.CrossCutting;

namespace Nornetix.Core.BusinessLogic;

public static class ErrorWatcher
{
	private const string SecretDebug = 
		"ios=<IOS_APP_SECRET_DEBUG>;" +
		"android=<ANDROID_APP_SECRET_DEBUG>;";

	private const string Secret =
		"ios=<IOS_APP_SECRET>;" +
		"android=<ANDROID_APP_SECRET>;";

	private const string Secret_DEV =
		"ios=<IOS_APP_SECRET_DEV>;" +
		"android=<ANDROID_APP_SECRET_DEV>;";

	private const string Secret_STAGE =
		"ios=<IOS_APP_SECRET_STAGE>;" +
		"android=<ANDROID_APP_SECRET_STAGE>;";

	private const string Secret_PREVIEW =
		"ios=<IOS_APP_SECRET_PREVIEW>;";

	public static void Start()
	{
		Start(GetSecret());
	}

	public static void TrackError(
		Exception exception,
		IDictionary<string, string> properties = null)
	{
		var dictionary = GetProperties();

		if(properties != null)
		{
			foreach (var property in properties)
			{
				// Caller properties overwrite the defaults on equal keys; for example, a
				// caller-supplied "UserId" replaces the stored user's id.
				dictionary[property.Key] = property.Value;
			}
		}

		Crashes.TrackError(exception, dictionary);
	}

	public static void LogMessage(string message)
	{
		// Wrapping the message in an exception lets a plain message travel through the
		// error-tracking channel.
		Crashes.TrackError(new LogMessageException(message));
	}

	class LogMessageException : Exception
	{
		public LogMessageException(string message) : base(message)
		{
			// The exception is never thrown, so it would otherwise carry no stack trace; capturing
			// the current stack trace here records where LogMessage was called from.
			StackTrace = Environment.StackTrace;
		}

		public override string StackTrace { get; }
	}

	private static string GetSecret()
	{
		return Secret;
	}

	private static void Start(string appSecret)
	{
		Crashes.GetErrorAttachments = (ErrorReport report) =>
		{
			var sessionInfo = GetSessionInfo();
			if (sessionInfo == null)
			{
				return new ErrorAttachmentLog[0];
			}
			// The attachment holds one "key: value" line per property, for example "UserId: N/A"
			// when the storage holds no user.
			return new[] { ErrorAttachmentLog.AttachmentWithText(sessionInfo, "session.txt") };
		};
		AppCenter.Start(appSecret, typeof(Analytics), typeof(Crashes));

		// Once this is registered, exceptions from tasks that nothing awaited are reported with
		// the default properties.
		System.Threading.Tasks.TaskScheduler.UnobservedTaskException +=
			(sender, args) =>
		{
			TrackError(args.Exception);
		};
	}

	private static ISessionStorage _storage;

	private static string GetSessionInfo()
	{
		// The catch turns any failure while gathering properties into a text report, so building
		// the attachment doesn't throw while a crash is being handled.
		try
		{
			var info = GetProperties();

			var builder = new StringBuilder();
			foreach(var property in info)
			{
				builder.AppendLine($"{property.Key}: {property.Value}");
			}

			return builder.ToString();
		}
		catch (Exception e)
		{
			var builder = new StringBuilder();
			builder.AppendLine("Failed to get session info");
			builder.AppendLine($"Message: {e.Message}");
			builder.AppendLine($"StackTrace: {e.StackTrace}");
			return builder.ToString();
		}
	}

	private static IDictionary<string, string> GetProperties()
	{
		var properties = new Dictionary<string, string>
		{
			{ "Environment", AppConfig.Environment },
		};

		var storage = GetStorage();
		if (storage != null)
		{
			var user = storage.GetUser();
			// "N/A" marks a missing user or site, so both keys are present whenever a storage
			// exists.
			properties["UserId"] = user != null ? user.Id : "N/A";

			var site = storage.GetSite();
			properties["SiteId"] = site?.SiteId ?? "N/A";
		}

		return properties;
	}

	private static ISessionStorage GetStorage()
	{
		// Resolution is retried on each call until TryGet returns a storage, which is then cached;
		// the lookup asks for the concrete SessionStorage type.
		if (_storage == null)
		{
			var factory = ObjectFactory.Instance;
			if (factory != null)
			{
				_storage = factory.TryGet<SessionStorage>();
			}
		}

		return _storage;
	}
}
