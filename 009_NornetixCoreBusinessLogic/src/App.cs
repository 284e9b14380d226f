/*
 * Holds application-wide static state: a session created in the static constructor, per-user
 * settings rebuilt whenever the session's user changes, the feature configuration, the Rx
 * schedulers and the local cache directory. Initialize must run exactly once before Configuration
 * is read. It builds the configuration, captures the current synchronization context for UI
 * scheduling and main-thread posting, sets the SQLite provider, and then calls Init on every
 * registered app module. Start records the launch options, links user changes to the App Center
 * user id and renews the session.
 */
using System.Reactive.Concurrency;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data;
using Nornetix.Core.Infrastructure.ApplicationInfo;
using Nornetix.CrossCutting;

namespace Nornetix.Core.BusinessLogic;

public static class App
{
	#region Private

	private static IApplicationConfig _configuration = null;
	static App()
	{
		Session = new Session();
		// Subscribing in the static constructor makes UserSettings follow every user change from
		// the first access to App onward.
		Session.UserChanged += Session_CurrentUserChanged;
	}

	#endregion

	#region Public Properties

	/// <summary>
	/// Gets the application information.
	/// </summary>
	public static AppInfo Info => 
		ObjectFactory.Instance.Get<IAppInfoService>().GetInfo();

	/// <summary>
	/// Starts with no settings and no user id, and stays that way until the session first reports a
	/// user change.
	/// </summary>
	public static UserSettings UserSettings { get; private set; } = new(null, null);

	/// <summary>
	/// Gets the session instance
	/// </summary>
	public static Session Session { get; }

	public static string GetQualifiedVersion()
	{
		var info = ObjectFactory.Instance.Get<IAppInfoService>().GetInfo();
		var qualified = info.Version + "/" + info.Build;

		// Example: version "1.2" and build "34" give "1.2/34", and a non-empty environment such as
		// "dev" is appended after a space as "1.2/34 dev".
		if(!string.IsNullOrEmpty(AppConfig.Environment))
			qualified = qualified + " " + AppConfig.Environment;

		return qualified;
	}

	private static void Session_CurrentUserChanged(object sender, EventArgs e)
	{
		var user = Session.GetCurrentUser(false);
		// Settings are tied to the shared Settings instance only while a user is present; when
		// there is no user, both the settings and the id are null.
		UserSettings = new UserSettings(
			settings: user is null ? null : Settings.Instance,
			userId: user?.Id);
	}

	public static IEnumerable<string> SupportedGroupResources { get; set; }

	public static IApplicationConfig Configuration
	{
		get
		{
			// Reading Configuration before Initialize has run throws, so nothing can observe a
			// half-built configuration.
			if (_configuration == null)
			{
				throw new InvalidOperationException("You should call Initialize() first");
			}

			return _configuration;
		}
	}

	public static void Initialize(
		AppEnvironment environment,
		Action<ConfigurationBuilder> configure = null)
	{
		// A second call throws instead of replacing the configuration that modules and callers may
		// already hold.
		if (_configuration != null)
		{
			throw new InvalidOperationException("Initialize() called multiple times");
		}

		var cb = new ConfigurationBuilder();
		configure?.Invoke(cb);
		_configuration = cb.GetConfiguration();

		// BeginInvokeOnMainThread posts to this captured context, so Initialize is expected to run
		// on the UI thread; when there is no context, the UI scheduler falls back to
		// Scheduler.Default.
		_context = SynchronizationContext.Current;

		var ctx = SynchronizationContext.Current;
		var schedulers = new SchedulersImpl()
		{
			UI = ctx is null ? Scheduler.Default : new SynchronizationContextScheduler(ctx),
			Background = TaskPoolScheduler.Default,
		};
		Schedulers = schedulers;

		// Runs before the modules' Init, so the modules can already rely on the SQLite provider
		// and LocalCacheDirectory.
		SetupEnvironment(environment);

		foreach (var module in ObjectFactory.Instance.GetAll<IAppModule>())
		{
			module.Init();
		}
	}

	public static void Start(LaunchOptions startupOptions)
	{
		StartupOptions = startupOptions;
		// A new handler is added on each call to Start; it sets the App Center user id to the
		// current user's id, or to null when there is no user.
		Session.UserChanged += (_, args) =>
		{
			Microsoft.AppCenter.AppCenter.SetUserId(Session.User?.Id);
		};
		// Renew runs after the handler is attached, so any user change it raises also reaches App
		// Center.
		Session.Renew();
	}

	public static ISchedulers Schedulers { get; private set; }

	public static void BeginInvokeOnMainThread(Action action)
	{
		_context.Post(_ => action(), null);
	}

	public static string LocalCacheDirectory { get; private set; }
	public static LaunchOptions StartupOptions { get; set; }

	public static void OpenUrl(string url)
	{
		ObjectFactory.Instance.Get<ILinkNavigation>()
			.OpenLink(url);
	}

	#endregion

	#region Private methods

	private static void SetupEnvironment(AppEnvironment environment)
	{
		SQLitePCL.raw.SetProvider(environment.SqliteProvider);
		SQLitePCL.raw.FreezeProvider(true); // Throw if someone tries to change it.

		LocalCacheDirectory = environment.LocalCacheDirectory;
	}

	private static SynchronizationContext _context;

	#endregion

	public class SchedulersImpl : ISchedulers
	{
		public IScheduler UI { get; set; }
		public IScheduler Background { get; set; }
	}
}

public class AppEnvironment
{
	public string LocalCacheDirectory { get; set; }
	public SQLitePCL.ISQLite3Provider SqliteProvider { get; set; }
}

public class LaunchOptions
{
	public string SiteId { get; set; }
}
