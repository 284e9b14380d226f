/*
 * Starts the process. Error display and locale are set first, then the dependency container is
 * built with the Android implementations of the shared services. Only after that are the view
 * model factory, activity lifecycle tracking and the core app connected to the container.
 * App.Initialize receives the cache directory and the SQLite provider before App.Start runs, and
 * that order is kept.
 */
using System;
using System.Globalization;
using System.IO;
using Android.App;
using Android.Runtime;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.OfflineContent;
using Nornetix.Core.BusinessLogic.OfflineContent.OfflineContentHttpService;
using Nornetix.Core.BusinessLogic.RemoteNotification;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.ApplicationInfo;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Media;
using Nornetix.CrossCutting;
using Nornetix.Inject;
using Nornetix.UI.Droid.Analytics;
using Nornetix.UI.Droid.Services;
using SimpleInjector;

namespace Nornetix.UI.Droid
{
    /// <summary>
    /// The app's process: builds the services, sets the business logic going and lets the launcher
    /// activity show the first screen.
    /// </summary>
    [Application]
    public class MainApplication : Application
    {
        /// <summary>
        /// The (IntPtr, JniHandleOwnership) constructor lets the Android runtime create the managed
        /// Application object.
        /// </summary>
        public MainApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // Set up before anything else so that errors raised during the rest of startup can
            // already be shown.
            AndroidAlertPresenter.Init(this);
            ExceptionHandler.ErrorPresenter = AndroidAlertPresenter.Instance;
            Localizer.LocaleResolver = new LocaleResolver(CultureInfo.CurrentUICulture);

            ObjectFactory.Instance = SimpleInjectorObjectFactoryBuilder.BuildFactory(container =>
            {
                container.RegisterSingleton<INavigationService, AndroidNavigationService>();
                container.RegisterInstance<IAlertPresenter>(AndroidAlertPresenter.Instance);
                container.RegisterSingleton<IToasts, AndroidToasts>();
                // Secure storage and cached content live in separate folders, secure and content,
                // under the app's private files directory.
                container.RegisterInstance<ISecureStorage>(new FileSecureStorage(Path.Combine(FilesDir.AbsolutePath, "secure")));
                container.RegisterInstance<IRepository>(new FileRepository(Path.Combine(FilesDir.AbsolutePath, "content")));
                container.RegisterSingleton<IAppInfoService, AndroidAppInfoService>();
                container.RegisterSingleton<IHttpMessageHandlerFactory, HttpMessageHandlerFactory>();
                container.RegisterSingleton<IDevice, PushDevice>();
                container.RegisterSingleton<BaseOfflineContentDirectories, Features.OfflineContent.OfflineContentDirectories>();
                container.RegisterSingleton<IFileUploadService, FileUploadService>();
                // Analytics go through a composite engine, here holding Firebase alone.
                container.RegisterInstance<IEngine>(new CompositeEngine(new FirebaseEngine()));
                container.RegisterSingleton<IOfflineContentDownloadManager, OfflineContentDownloadManager>();
                container.RegisterSingleton<IRemoteDocuments, RemoteDocuments>();
                container.RegisterSingleton<IMediaPlayer, Features.Media.MediaPlayer>();
            });
            // Needs the finished factory, so it comes after the container is built.
            ViewModelFactory.Init(ObjectFactory.Instance);
            // Every activity's lifecycle events are forwarded to the IApplicationLifecycle
            // resolved from the container.
            RegisterActivityLifecycleCallbacks(new ActivityLifecycleHandler(ObjectFactory.Instance.Get<IApplicationLifecycle>()));

            // The core app is given its cache directory and the SQLite engine to use before it
            // starts.
            App.Initialize(new AppEnvironment
            {
                LocalCacheDirectory = CacheDir.AbsolutePath,
                SqliteProvider = new SQLitePCL.SQLite3Provider_e_sqlite3()
            });
            App.Start(new LaunchOptions());
        }
    }
}
