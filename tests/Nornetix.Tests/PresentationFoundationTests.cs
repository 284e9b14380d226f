/*
 * Tests the presentation layer's basics against the test host's responder: an async method chain's
 * busy and error signals and its retry rule, where ExceptionHandler sends each kind of exception,
 * and which screen LaunchViewModel opens first. The constructor signs out and sets the host's
 * answers for signing in. Recorder proxies take the place of the navigation service and the alert
 * presenter. UseRecorders swaps ObjectFactory.Instance for a NavigationFactory and keeps the old
 * one, so every test that calls it must call RestoreFactory in a finally block. WaitFor polls a
 * condition for the async launch.
 */
using System.Reactive.Subjects;
using System.Reflection;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting;
using Xunit;

namespace Nornetix.Tests;

/// <summary>
/// The rules 008's screens stand on: busy and error states of an async method chain as the report
/// view models build it, ExceptionHandler's routing, and LaunchViewModel's first screen. Runs in the
/// App collection, since it swaps ObjectFactory.Instance and signs App.Session in and out.
/// </summary>
[Collection("App")]
public class PresentationFoundationTests
{
    private readonly AppHost _host;

    public PresentationFoundationTests(AppHost host)
    {
        _host = host;
        // Each test starts signed out. A constructor cannot await, so the logout is blocked on
        // with Wait.
        App.Session.Logout().Wait();
        // Only two routes answer. /token returns user_id u7, which the user route's path matches,
        // so Session.Login can complete its two requests. Every other path gets 401 with an empty
        // body.
        _host.Respond = (request, body) => request.Url.AbsolutePath switch
        {
            "/token" => (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}"),
            "/2/api/users/u7" => (200, "{\"Id\":\"u7\",\"FirstName\":\"Ann\",\"LastName\":\"Lee\"}"),
            _ => (401, ""),
        };
    }

    [Fact]
    public async Task AsyncMethodChain_IsBusyWhileRunning_ShowsTheError_AndRetriesUntilARunSucceeds()
    {
        // These lists keep every value pushed to the subjects, in order, so the asserts can check
        // the exact sequence of busy and error states.
        var busy = new List<bool>();
        var failed = new List<bool>();
        var isBusy = new Subject<bool>();
        var isError = new Subject<bool>();
        isBusy.Subscribe(busy.Add);
        isError.Subscribe(failed.Add);
        var calls = 0;
        // The run throws while serverDown is true. Clearing it later lets the same chain succeed
        // without being rebuilt.
        var serverDown = true;
        var fetch = IAsyncMethod
            .Create(async ct =>
            {
                calls++;
                // The yield makes the body finish asynchronously, so the busy flag is raised
                // around a real await and not a call that has already completed.
                await Task.Yield();
                if (serverDown) throw new ServiceException("down");
            })
            .ShowLoader(isBusy)
            .ShowError(isError)
            .RunOnceIfSuccess()
            .FailSafe();

        // The body throws a ServiceException. The test goes on past this line, which shows that
        // FailSafe keeps the exception from leaving InvokeAsync.
        await fetch.InvokeAsync();

        // The failed run pushed busy true and then false. The error flag was cleared at the start
        // (false) and set once the run failed (true).
        Assert.Equal(new[] { true, false }, busy);
        Assert.Equal(new[] { false, true }, failed);

        serverDown = false;
        // The first call runs and succeeds. The second finds a successful run already made, so
        // RunOnceIfSuccess does not call the body again.
        await fetch.InvokeAsync();
        await fetch.InvokeAsync();

        // Two calls in all: the failed first run and the successful second. The third invoke added
        // none.
        Assert.Equal(2, calls);
        // Only the successful run touched the error flag again and cleared it. The skipped invoke
        // pushed nothing.
        Assert.Equal(new[] { false, true, false }, failed);
        Assert.False(busy.Last());
    }

    [Fact]
    public void SignInError_GoesToLogin_WithoutAMessage()
    {
        var (navigation, alerts) = UseRecorders();
        try
        {
            // The sign-in error arrives wrapped in an AggregateException, as it would from a Task.
            // The handler still recognizes it and only shows the login screen.
            ExceptionHandler.Handle(new AggregateException(new AuthenticationException("expired")));

            Assert.Equal(new[] { "ShowLogin" }, navigation.Calls);
            Assert.Empty(alerts.Calls);
        }
        finally
        {
            RestoreFactory();
        }
    }

    [Fact]
    public void OtherServiceErrors_ShowAMessage_CancelsStaySilent_AndBugsAreRethrown()
    {
        var (navigation, alerts) = UseRecorders();
        try
        {
            ExceptionHandler.Handle(new ServiceException("boom"));
            // A cancelled request produces neither an alert nor a navigation, so after both calls
            // the alert presenter holds exactly one ShowMessage.
            ExceptionHandler.Handle(new RequestCanceledException("gone"));

            Assert.Equal(new[] { "ShowMessage" }, alerts.Calls);
            Assert.Empty(navigation.Calls);
            // Exceptions that are not service errors are thrown back to the caller, not presented.
            Assert.Throws<InvalidOperationException>(() => ExceptionHandler.Handle(new InvalidOperationException()));
        }
        finally
        {
            RestoreFactory();
        }
    }

    [Fact]
    public async Task Launch_SignedOut_GoesToLogin_SignedInWithoutSite_GoesToSiteSelection()
    {
        var signedOut = Recorder<INavigationService>.Create();
        new LaunchViewModel((INavigationService)(object)signedOut).Start();
        // Start does its work asynchronously, so the test polls until the first navigation call is
        // recorded.
        await WaitFor(() => signedOut.Calls.Count > 0);

        Assert.Equal(new[] { "ShowLogin" }, signedOut.Calls);

        // Signs in through the constructor's /token and /2/api/users/u7 answers, so the second
        // launch sees a session.
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });
        var signedIn = Recorder<INavigationService>.Create();
        new LaunchViewModel((INavigationService)(object)signedIn).Start();
        await WaitFor(() => signedIn.Calls.Count > 0);

        // Signed in, the launch calls the navigation service's Navigate, not ShowLogin.
        Assert.Equal(new[] { "Navigate" }, signedIn.Calls);
    }

    /// <summary>
    /// Holds the factory that UseRecorders replaced until RestoreFactory puts it back. Only one
    /// factory is kept, so the two calls must be paired.
    /// </summary>
    private IObjectFactory _saved;

    private (Recorder<INavigationService> Navigation, Recorder<IAlertPresenter> Alerts) UseRecorders()
    {
        var navigation = Recorder<INavigationService>.Create();
        var alerts = Recorder<IAlertPresenter>.Create();
        _saved = ObjectFactory.Instance;
        // Services other than navigation still come from the saved factory through the
        // NavigationFactory.
        ObjectFactory.Instance = new NavigationFactory((INavigationService)(object)navigation, _saved);
        ExceptionHandler.ErrorPresenter = (IAlertPresenter)(object)alerts;
        // The message is localized, as the app's start sets up (MainApplication).
        Localizer.LocaleResolver = new LocaleResolver(System.Globalization.CultureInfo.InvariantCulture);
        return (navigation, alerts);
    }

    private void RestoreFactory() => ObjectFactory.Instance = _saved;

    /// <summary>
    /// Checks the condition every 20 ms, up to 1500 times (about 30 s). When time runs out it
    /// returns quietly, and the caller's assert reports the failure.
    /// </summary>
    internal static async Task WaitFor(Func<bool> condition, int tries = 1500)
    {
        for (var i = 0; i < tries && !condition(); i++)
        {
            await Task.Delay(20);
        }
    }

    /// <summary>
    /// Records the names of the interface's methods called on it, and each call's arguments.
    /// </summary>
    public class Recorder<T> : DispatchProxy
    {
        /// <summary>
        /// Method names only, in call order. The asserts compare this list directly.
        /// </summary>
        public List<string> Calls { get; } = new List<string>();

        /// <summary>
        /// Each call's method (with its type arguments) and arguments, in order.
        /// </summary>
        public List<(MethodInfo Method, object[] Args)> Received { get; } = new();

        /// <summary>
        /// DispatchProxy.Create returns the interface type, so the result is cast through object to
        /// reach the recorder's own lists. T must be an interface.
        /// </summary>
        public static Recorder<T> Create() => (Recorder<T>)(object)DispatchProxy.Create<T, Recorder<T>>();

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Calls.Add(targetMethod.Name);
            Received.Add((targetMethod, args));
            // Every recorded call returns null, so callers get nothing back from the recorder.
            return null;
        }
    }

    /// <summary>
    /// Serves the recorder as the navigation service and hands everything else on.
    /// </summary>
    internal sealed class NavigationFactory : IObjectFactory
    {
        private readonly INavigationService _navigation;
        private readonly IObjectFactory _next;

        public NavigationFactory(INavigationService navigation, IObjectFactory next)
        {
            _navigation = navigation;
            _next = next;
        }

        /// <summary>
        /// Every typed lookup goes through Get(Type), which is where the navigation service is
        /// swapped in.
        /// </summary>
        public T Get<T>() => (T)Get(typeof(T));

        /// <summary>
        /// TryGet does not return a default. It uses the same path as Get, so a type the next
        /// factory lacks is handled however that factory handles it.
        /// </summary>
        public T TryGet<T>() => Get<T>();

        /// <summary>
        /// Only an exact INavigationService request gets the recorder. Every other type is passed
        /// to the factory that was replaced.
        /// </summary>
        public object Get(Type type) => type == typeof(INavigationService) ? _navigation : _next.Get(type);

        public IEnumerable<T> GetAll<T>() => _next.GetAll<T>();

        public IEnumerable<object> GetAll(Type type) => _next.GetAll(type);
    }
}
