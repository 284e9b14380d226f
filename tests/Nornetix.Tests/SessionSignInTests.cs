/*
 * Checks App.Session sign-in, sign-out and renewal against a local HTTP listener. AppHost is the
 * fixture shared by every "App" test. It claims a free loopback port and serves requests in a
 * background loop. It also registers in-memory storage and repository, the auth service and an API
 * client, then installs itself as ObjectFactory.Instance. Every request is logged in Seen as
 * method, path and Authorization header and answered by the current Respond. Here the responder
 * grants a token only for one exact password body and serves the user only with that token's
 * bearer header.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.Cache;
using Nornetix.Core.Http;
using Nornetix.Core.Http.Misc;
using Nornetix.CrossCutting;
using Xunit;

namespace Nornetix.Tests;

/// <summary>
/// The tests share App.Session, ObjectFactory.Instance and one Respond, so running them in parallel
/// would mix each other's responders and sessions.
/// </summary>
[CollectionDefinition("App", DisableParallelization = true)]
public class AppCollection : ICollectionFixture<AppHost>
{
}

/// <summary>
/// Sign-in and sign-out of App.Session, with 009's storage and cache classes and 007's client
/// joined as the app joins them; the server is a listener on 127.0.0.1, the device's secure
/// storage and file repository are kept in memory.
/// </summary>
[Collection("App")]
public class SessionSignInTests
{
    private readonly AppHost _host;

    public SessionSignInTests(AppHost host)
    {
        _host = host;
        App.Session.Logout().Wait();
        // Cleared so Seen's indexes and counts below cover only this test's requests.
        _host.Seen.Clear();
        _host.Respond = (request, body) => request.Url.AbsolutePath switch
        {
            "/token" when body == "grant_type=password&username=ann&password=secret" =>
                (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}"),
            "/token" => (400, "{\"error\":\"invalid_grant\",\"error_description\":\"Wrong password\"}"),
            "/2/api/users/u7" when request.Headers["Authorization"] == "Bearer a1" =>
                (200, "{\"Id\":\"u7\",\"FirstName\":\"Ann\",\"LastName\":\"Lee\"}"),
            _ => (401, ""),
        };
    }

    [Fact]
    public async Task SignIn_StoresTokensAndUser_SoTheSessionRenewsWithoutServer()
    {
        var result = await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });

        Assert.True(result.Success);
        Assert.True(App.Session.IsAuthenticated);
        Assert.Equal("Ann", App.Session.User.FirstName);
        // The user request already carries the token the sign-in stored.
        Assert.Equal("GET /2/api/users/u7 Bearer a1", _host.Seen[1]);

        // A fresh Session renews from storage alone; Seen still holding two entries shows it made
        // no request.
        var renewed = new Session();
        renewed.Renew();

        Assert.Equal("u7", renewed.GetCurrentUser().Id);
        Assert.Equal("Ann", renewed.User.FirstName);
        Assert.Equal(2, _host.Seen.Count);
    }

    [Fact]
    public async Task SignIn_WrongPassword_FailsWithServerMessage_AndLeavesNoStoredSession()
    {
        // A successful sign-in first, so the failed one must also clear that stored session.
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });

        var result = await App.Session.Login(new Credentials { Username = "ann", Password = "oops" });

        Assert.False(result.Success);
        Assert.Equal("Wrong password", result.Error);
        var renewed = new Session();
        renewed.Renew();
        Assert.False(renewed.IsAuthenticated);
        Assert.Throws<Nornetix.Core.Infrastructure.Exceptions.AuthenticationException>(() => renewed.GetCurrentUser());
    }

    [Fact]
    public async Task SignOut_ForgetsUserAndTokensAndTheUsersCache_KeepsSharedCache()
    {
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });
        var cache = ObjectFactory.Instance.Get<IApplicationCacheManager>();
        // The account file is keyed by user and the topic map by site; only the user's one should
        // go.
        await cache.SetAsync(ApplicationCaches.Keys.GetAccountFile("u7"), "mine");
        await cache.SetAsync(ApplicationCaches.Keys.GetOfflineTopicMapFile("5"), "shared");
        App.UserSettings.FilterTargetSkills = true;
        var changes = 0;
        EventHandler counter = (_, _) => changes++;
        // Counting UserChanged checks that sign-out raises it exactly once.
        App.Session.UserChanged += counter;

        await App.Session.Logout();

        App.Session.UserChanged -= counter;
        Assert.Equal(1, changes);
        Assert.False(App.Session.IsAuthenticated);
        Assert.Null(ObjectFactory.Instance.Get<ISecurityTokensRepository>().GetTokens());
        Assert.Null(await cache.Get<string>(ApplicationCaches.Keys.GetAccountFile("u7"), null, null));
        Assert.Equal("shared", await cache.Get<string>(ApplicationCaches.Keys.GetOfflineTopicMapFile("5"), null, null));
        // Signed out, settings have no store: nothing of Ann's shows and writes are dropped.
        Assert.False(App.UserSettings.FilterTargetSkills);
        App.UserSettings.FilterTargetSkills = true;
        Assert.False(App.UserSettings.FilterTargetSkills);
    }

    [Fact]
    public void Renew_WithTokensButNoStoredUser_KeepsTheSessionWithTheTokensUser()
    {
        // Tokens alone, with no stored user, so Renew must take the user id from the tokens.
        ObjectFactory.Instance.Get<ISecurityTokensRepository>().SetTokens(new TokenSet { AccessToken = "a9", UserId = "u9" });

        var renewed = new Session();
        renewed.Renew();

        Assert.True(renewed.IsAuthenticated);
        Assert.Equal("u9", renewed.User.Id);
        // The user is built from the tokens, so the listener sees no request.
        Assert.Empty(_host.Seen);
    }
}

/// <summary>
/// Sets ObjectFactory.Instance before App is first touched, and serves the API on 127.0.0.1.
/// </summary>
public sealed class AppHost : IObjectFactory, IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

    public AppHost()
    {
        // Port 0 lets the OS pick a free port; the probe is stopped so the listener can take it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var baseUrl = BaseUrl = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(baseUrl);
        _listener.Start();
        // The serve loop runs on, unawaited, until the listener closes.
        _ = Serve();

        var auth = new AuthService(baseUrl);
        _instances[typeof(ISecureStorage)] = new MemorySecureStorage();
        _instances[typeof(IRepository)] = new MemoryRepository();
        _instances[typeof(IAuthService)] = auth;
        _instances[typeof(Nornetix.CrossCutting.Logging.ILogger)] = new Nornetix.CrossCutting.Logging.Logger();
        _instances[typeof(Nornetix.Core.Infrastructure.Helpers.IAlertPresenter)] = CompositionRootTests.Nothing.For(typeof(Nornetix.Core.Infrastructure.Helpers.IAlertPresenter));
        // Map builds the implementation through Get's constructor injection and stores that same
        // instance under the interface.
        Map<ISecurityTokensRepository, SecurityTokensRepository>();
        Map<IApplicationCacheManager, RepositoryCacheManager>();
        _instances[typeof(IApiService)] = new ApiService(new Client(baseUrl)
        {
            Authenticator = new Authenticator(auth, Get<ApiTokensStorage>()),
        });
        // Installed last, so nothing resolves from this host before its instances exist.
        ObjectFactory.Instance = this;
    }

    public string BaseUrl { get; }

    public List<string> Seen { get; } = new List<string>();

    public Func<HttpListenerRequest, string, (int Status, string Json)> Respond { get; set; }

    public void Dispose() => _listener.Close();

    public T Get<T>() => (T)Get(typeof(T));

    public T TryGet<T>() => Get<T>();

    public IEnumerable<T> GetAll<T>() => Enumerable.Empty<T>();

    public IEnumerable<object> GetAll(Type type) => Enumerable.Empty<object>();

    /// <summary>
    /// Singletons: a registered instance, else the type built once from its constructor.
    /// </summary>
    public object Get(Type type)
    {
        // Monitor locks are reentrant, so the recursive Get calls for constructor parameters don't
        // deadlock.
        lock (_instances)
        {
            if (!_instances.TryGetValue(type, out var instance))
            {
                // A type without exactly one public constructor throws here.
                var constructor = type.GetConstructors().Single();
                instance = constructor.Invoke(constructor.GetParameters().Select(p => Get(p.ParameterType)).ToArray());
                _instances[type] = instance;
            }

            return instance;
        }
    }

    private void Map<TService, TImplementation>() => _instances[typeof(TService)] = Get(typeof(TImplementation));

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception) when (!_listener.IsListening)
            {
                return;
            }

            // A client that ends mid-request (a test's process that crashed) leaves the others served.
            try
            {
                // The body is read fully before Respond, which gets it as a string.
                var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                // Locked because tests read Seen while this loop adds to it.
                lock (Seen)
                {
                    Seen.Add($"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath} {context.Request.Headers["Authorization"]}".TrimEnd());
                }

                var (status, json) = Respond(context.Request, body);
                // Status 0: the connection drops before the answer is whole, as a server that goes.
                if (status == 0)
                {
                    // One byte is announced and none is sent, so the client sees the connection
                    // end mid-response.
                    context.Response.ContentLength64 = 1;
                    context.Response.Abort();
                    continue;
                }

                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                var bytes = Encoding.UTF8.GetBytes(json);
                await context.Response.OutputStream.WriteAsync(bytes);
                // Closing sends the response and ends the request.
                context.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException or IOException)
            {
            }
        }
    }

    /// <summary>
    /// The device's secure storage, in memory.
    /// </summary>
    private sealed class MemorySecureStorage : ISecureStorage
    {
        private readonly Dictionary<string, byte[]> _data = new Dictionary<string, byte[]>();

        /// <summary>
        /// The array is stored as given, and Get returns null for a missing key.
        /// </summary>
        public void Set(string key, byte[] data) { lock (_data) _data[key] = data; }

        public byte[] Get(string key) { lock (_data) return _data.TryGetValue(key, out var data) ? data : null; }

        public void Remove(string key) { lock (_data) _data.Remove(key); }

        public void Clear() { lock (_data) _data.Clear(); }
    }

    /// <summary>
    /// The device's content files, in memory; a pattern's "*" matches any text.
    /// </summary>
    private sealed class MemoryRepository : IRepository
    {
        private readonly Dictionary<string, (object Content, DateTime Date)> _data = new Dictionary<string, (object, DateTime)>();

        public Dictionary<string, DateTime> EnumerateContent(string pattern = null)
        {
            // Only "*" is special: the escaped "\*" becomes ".*", and the pattern is anchored at
            // both ends. So "a*b" matches "axb" but not "axbc", and a null pattern matches every
            // key.
            var regex = new Regex("^" + Regex.Escape(pattern ?? "*").Replace("\\*", ".*") + "$");
            lock (_data) return _data.Where(x => regex.IsMatch(x.Key)).ToDictionary(x => x.Key, x => x.Value.Date);
        }

        public bool GetContent<T>(string name, out T content, out DateTime contentDate)
        {
            lock (_data)
            {
                // For a missing name the entry is the tuple's default, so the date out-value is
                // default(DateTime) and content is default(T).
                var found = _data.TryGetValue(name, out var entry);
                // A stored value of another type makes this cast throw.
                content = found ? (T)entry.Content : default;
                contentDate = entry.Date;
                return found;
            }
        }

        /// <summary>
        /// Every write replaces the entry and stamps it with the current UTC time.
        /// </summary>
        public void SetContent<T>(string name, T content) { lock (_data) _data[name] = (content, DateTime.UtcNow); }

        /// <summary>
        /// Missing text comes back as null.
        /// </summary>
        public string GetTextContent(string name, out DateTime contentDate) => GetContent(name, out string text, out contentDate) ? text : null;

        public void SetTextContent(string name, string content) => SetContent(name, content);

        public void ResetContent(string name) { lock (_data) _data.Remove(name); }
    }
}
