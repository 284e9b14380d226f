using System.Reflection;
using Ninject;
using Ninject.Modules;
using Ninject.Syntax;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.OfflineContent;
using Nornetix.Core.BusinessLogic.OfflineContent.OfflineContentHttpService;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.BusinessLogic.RemoteNotification;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.ApplicationInfo;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.AppLinks;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.CrossCutting;
using Nornetix.Inject;
using Nornetix.Ninject;
using Nornetix.Ninject.Modules;
using SimpleInjector;
using Xunit;

namespace Nornetix.Tests;

/// <summary>
/// The composition roots as the app starts them: 011's and 013's modules, with the platform
/// services the Android host registers standing in as do-nothing proxies.
/// </summary>
[Collection("App")]
public class CompositionRootTests
{
    // What the host (001) registers: its navigation, alerts, toasts, storage and the like.
    private static readonly Type[] PlatformServices =
    {
        typeof(INavigationService), typeof(IToasts), typeof(IAlertPresenter), typeof(ISecureStorage),
        typeof(Nornetix.Core.BusinessLogic.IRepository), typeof(IHttpMessageHandlerFactory), typeof(IOfflineContentDownloadManager),
        typeof(IRemoteDocuments), typeof(IDevice),
    };

    [Fact]
    public void SimpleInjectorFactory_ResolvesEveryRegisteredService()
    {
        // The callback adds what the host would register. The cast exposes Container, whose
        // registration list drives the loop below.
        var factory = (SimpleInjectorObjectFactory)SimpleInjectorObjectFactoryBuilder.BuildFactory(container =>
        {
            // Each platform interface gets one proxy, registered as an instance, so every consumer
            // of that interface shares the same do-nothing object.
            foreach (var type in PlatformServices)
                container.RegisterInstance(type, Nothing.For(type));
            container.Register<IAppInfoService, DefaultAppInfoService>(Lifestyle.Singleton);
            container.Register<IEngine>(() => new CompositeEngine(), Lifestyle.Singleton);
            container.Register<IFileUploadService, DisabledFileUploadService>(Lifestyle.Singleton);
            // TestDirectories resolves the offline content directory to the system temp path, so
            // building offline-content services needs no app directory.
            container.Register<BaseOfflineContentDirectories, TestDirectories>(Lifestyle.Singleton);
        });

        // GetCurrentRegistrations lists every service type the builder and callback registered.
        // IPassPeakService is checked separately with TryGet at the end rather than resolved here.
        var services = factory.Container.GetCurrentRegistrations()
            .Select(p => p.ServiceType)
            .Where(t => t != typeof(IPassPeakService) && t != typeof(ISchedulers))
            .ToList();
        // Services read ObjectFactory.Instance while they are built, as in the app.
        var saved = ObjectFactory.Instance;
        // This is set before any Get, because constructors read ObjectFactory.Instance. The
        // finally block puts the previous factory back so later tests in the "App" collection are
        // unaffected.
        ObjectFactory.Instance = factory;
        try
        {
            // IsAssignableFrom both resolves the service and checks its type; a constructor that
            // throws fails the test at that service.
            foreach (var service in services)
                Assert.IsAssignableFrom(service, factory.Get(service));
        }
        finally
        {
            ObjectFactory.Instance = saved;
        }

        // GetAll returns every registration of a collection service. The fixed counts mean adding
        // or removing an app-link handler or app module requires updating these numbers.
        Assert.Equal(13, factory.GetAll<IAppLinkHandler>().Count());
        Assert.Equal(3, factory.GetAll<IAppModule>().Count());
        // Without a signed-in session there is no PassPeak service, and TryGet says so.
        Assert.Null(factory.TryGet<IPassPeakService>());
    }

    [Fact]
    public void NinjectFactory_ResolvesEveryBoundService()
    {
        // OnLoad(recorder) makes each module call Bind on RecordingKernel, which only yields the
        // list of service types. The factory under test is built separately from PlatformModule.
        var recorder = new RecordingKernel();
        foreach (var module in new INinjectModule[] { new CrossCuttingNinjectModule(), new CoreNinjectModule(), new HttpServicesNinjectModule() })
            module.OnLoad(recorder);

        var factory = NinjectObjectFactoryBuilder.BuildFactory(new PlatformModule());

        var saved = ObjectFactory.Instance;
        ObjectFactory.Instance = factory;
        try
        {
            // Distinct is needed because a type bound several times, such as IAppLinkHandler, is
            // recorded once per Bind call.
            foreach (var service in recorder.Services.Distinct())
            {
                // Open generic definitions cannot be resolved with Get, so they are skipped along
                // with the two excluded services.
                if (service == typeof(IPassPeakService) || service == typeof(ISchedulers) || service.IsGenericTypeDefinition)
                    continue;
                // IAppLinkHandler has several bindings, so a single Get would be ambiguous in
                // Ninject; it is checked by count instead.
                if (service == typeof(IAppLinkHandler))
                    Assert.Equal(12, factory.GetAll<IAppLinkHandler>().Count());
                else
                    Assert.IsAssignableFrom(service, factory.Get(service));
            }
        }
        finally
        {
            ObjectFactory.Instance = saved;
        }
    }

    private sealed class PlatformModule : NinjectModule
    {
        public override void Load()
        {
            foreach (var type in PlatformServices)
            {
                // The proxy is created once, outside the lambda, so every request for the type
                // returns the same instance, matching RegisterInstance above.
                var instance = Nothing.For(type);
                Bind(type).ToMethod(_ => instance);
            }
            Bind<IAppInfoService>().To<DefaultAppInfoService>();
            Bind<IEngine>().ToMethod(_ => new CompositeEngine());
            Bind<IFileUploadService>().To<DisabledFileUploadService>();
            Bind<BaseOfflineContentDirectories>().To<TestDirectories>();
        }
    }

    private sealed class TestDirectories : BaseOfflineContentDirectories
    {
        public override string AppDirectory => Path.GetTempPath();
    }

    /// <summary>
    /// Records the service types the modules bind, binding them on a real kernel meanwhile.
    /// </summary>
    private sealed class RecordingKernel : IKernel
    {
        /// <summary>
        /// All real binding work goes to this kernel, so the fluent syntax returned by Bind keeps
        /// working for the modules.
        /// </summary>
        private readonly StandardKernel kernel = new();

        /// <summary>
        /// Holds one entry per Bind call, in call order, with duplicates kept.
        /// </summary>
        public List<Type> Services { get; } = new();

        public BindingSyntax<T> Bind<T>()
        {
            Services.Add(typeof(T));
            return kernel.Bind<T>();
        }

        public BindingSyntax<object> Bind(Type service)
        {
            Services.Add(service);
            return kernel.Bind(service);
        }

        public T Get<T>() => kernel.Get<T>();

        public T TryGet<T>() => kernel.TryGet<T>();

        public object Get(Type service) => kernel.Get(service);
    }

    /// <summary>
    /// An implementation of any interface whose members do nothing and return defaults; an
    /// observable never emits.
    /// </summary>
    public class Nothing : DispatchProxy
    {
        /// <summary>
        /// Each call creates a new proxy for the given interface type, backed by a Nothing
        /// instance.
        /// </summary>
        public static object For(Type type) => Create(type, typeof(Nothing));

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            // The return value is chosen from the member's return type. IObservable<T> gets
            // Observable.Never<T>, built through reflection because T is only known at run time.
            // Other value types get their default, e.g. int → 0 and bool → false. Void and
            // reference types get null, so a Task-returning member also returns null.
            var type = targetMethod.ReturnType;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IObservable<>))
                return typeof(System.Reactive.Linq.Observable).GetMethod("Never", Type.EmptyTypes)!.MakeGenericMethod(type.GetGenericArguments()).Invoke(null, null);
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }
}
