/*
 * Runs the app's HTTP client, authenticator and auth service end to end against an HttpListener on
 * a free loopback port. The constructor picks the port, starts the listener and leaves Serve
 * looping in the background. Serve logs each request into _seen and answers it with whatever
 * _respond returns, so each test first scripts _respond and then checks the exception, result or
 * logged traffic. The tests cover sign-in with refresh and retry, error statuses mapped to
 * exception types, empty bodies, items read by their ItemType, and query values passed through
 * whole. Dispose closes the listener, which ends Serve.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.Http.Resources;
using Nornetix.Core.HttpServices.Services.Evidence;
using Nornetix.Core.Infrastructure.Exceptions;
using Xunit;

namespace Nornetix.Tests;

/// <summary>
/// 007's client, authenticator and auth service as the app joins them, against a server on 127.0.0.1.
/// </summary>
public class HttpClientJobsTests : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    /// <summary>
    /// Serve appends to this under a lock; the tests read it only after the client call they await
    /// has completed.
    /// </summary>
    private readonly List<string> _seen = new List<string>();
    private readonly string _baseUrl;
    /// <summary>
    /// Serve reads this on every request, so each test must assign it before its first call. It
    /// maps a request and its body text to a status and a raw reply body.
    /// </summary>
    private Func<HttpListenerRequest, string, (int Status, string Json)> _respond;

    public HttpClientJobsTests()
    {
        // Binding port 0 lets the OS pick a free port, which is read and then released so
        // HttpListener can bind the same number.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _baseUrl = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(_baseUrl);
        _listener.Start();
        // Serve is started and not awaited; it keeps answering until the listener closes.
        _ = Serve();
    }

    public void Dispose() => _listener.Close();

    [Fact]
    public async Task SignIn_ThenProtectedCall_RefreshesExpiredTokenAndRetries()
    {
        // Only a2 is accepted for content settings, so the first call with a1 gets 401. That 401
        // must make the authenticator refresh with r1 and retry with the new token, as the four
        // logged requests below show.
        _respond = (request, body) => request.Url.AbsolutePath switch
        {
            "/token" when body.Contains("grant_type=password") => (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}"),
            "/token" when body == "grant_type=refresh_token&refresh_token=r1" => (200, "{\"access_token\":\"a2\",\"refresh_token\":\"r2\"}"),
            "/5/api/contentsettings" when request.Headers["Authorization"] == "Bearer a2" => (200, "{\"ContentImportance\":{\"x\":[1,2]}}"),
            _ => (401, "")
        };
        var storage = new InMemoryTokensStorage();
        var authService = new AuthService(_baseUrl);
        var client = new Client(_baseUrl) { Authenticator = new Authenticator(authService, storage), ApiVersion = "2.10" };

        // The password grant's tokens are stored by hand; the client only sees them through the
        // authenticator that reads this storage.
        storage.Set(await authService.GetTokens("ann", "secret"));
        var settings = await new MiscResource(client).GetContentSettings(_baseUrl + "5/api/contentsettings", CancellationToken.None);

        Assert.Equal(new[] { 1, 2 }, settings.ContentImportance["x"]);
        // Each log entry joins method, path with query, Authorization header and body with single
        // spaces. An absent header leaves two spaces in a row, and an empty body leaves a trailing
        // space.
        Assert.Equal("POST /token  grant_type=password&username=ann&password=secret", _seen[0]);
        Assert.Equal("GET /5/api/contentsettings?api-version=2.10 Bearer a1 ", _seen[1]);
        Assert.Equal("POST /token  grant_type=refresh_token&refresh_token=r1", _seen[2]);
        Assert.Equal("GET /5/api/contentsettings?api-version=2.10 Bearer a2 ", _seen[3]);
        // The refresh reply replaced the stored set, so later calls would use r2.
        Assert.Equal("r2", storage.Get().RefreshToken);
    }

    [Fact]
    public async Task SignIn_BadRequest_IsInvalidCredentialWithServerDescription()
    {
        _respond = (_, _) => (400, "{\"error\":\"invalid_grant\",\"error_description\":\"Wrong password\"}");

        // A 400 from the token endpoint during sign-in becomes InvalidCredentialException whose
        // message is the server's error_description.
        var e = await Assert.ThrowsAsync<InvalidCredentialException>(() => new AuthService(_baseUrl).GetTokens("ann", "x"));

        Assert.Equal("Wrong password", e.Message);
    }

    [Fact]
    public async Task ProtectedCall_RefreshRejected_IsAuthenticationExceptionNotCredentialError()
    {
        // Every /token call gets invalid_grant and everything else gets 401, so the protected call
        // and its refresh both fail. The same 400 that means bad credentials at sign-in must
        // surface here as AuthenticationException.
        _respond = (request, _) => request.Url.AbsolutePath == "/token" ? (400, "{\"error\":\"invalid_grant\"}") : (401, "");
        var storage = new InMemoryTokensStorage();
        storage.Set(new TokenSet { AccessToken = "a1", RefreshToken = "r1" });
        var client = new Client(_baseUrl) { Authenticator = new Authenticator(new AuthService(_baseUrl), storage) };

        var e = await Assert.ThrowsAsync<AuthenticationException>(
            () => new MiscResource(client).GetContentSettings(_baseUrl + "5/api/contentsettings", CancellationToken.None));

        Assert.IsNotType<InvalidCredentialException>(e);
    }

    /// <summary>
    /// In these rows, 404 gives NotFoundException whatever code the body holds, and 410 with
    /// DEPRECATED_CLIENT gives DeprecatedClientException. A 500 whose body is not JSON still gives
    /// the base type, and every case keeps the HTTP status.
    /// </summary>
    [Theory]
    [InlineData(404, "{\"code\":\"NO_SUCH_TOPIC\"}", typeof(NotFoundException))]
    [InlineData(404, "{\"code\":\"DEPRECATED_CLIENT\"}", typeof(NotFoundException))]
    [InlineData(410, "{\"code\":\"DEPRECATED_CLIENT\"}", typeof(DeprecatedClientException))]
    [InlineData(500, "<html>oops</html>", typeof(WellKnownServiceException))]
    public async Task ResourceErrorStatus_MapsToTypedException(int status, string body, Type expected)
    {
        _respond = (_, _) => (status, body);

        // ThrowsAnyAsync accepts subclasses of WellKnownServiceException, so IsType then pins down
        // the exact one.
        var e = await Assert.ThrowsAnyAsync<WellKnownServiceException>(() => AnonymousContentSettings());

        Assert.IsType(expected, e);
        Assert.Equal((HttpStatusCode)status, e.StatusCode);
    }

    [Fact]
    public async Task TypedCall_EmptySuccessBody_IsIncompleteResponse()
    {
        _respond = (_, _) => (200, "");

        // A 200 with no body gives no typed data, so the failure is a ServiceException wrapping a
        // WebException rather than a null result.
        var e = await Assert.ThrowsAsync<ServiceException>(() => AnonymousContentSettings());

        Assert.IsType<WebException>(e.InnerException);
    }

    [Fact]
    public async Task EvidenceFeed_ReadsEachItemAsTheKindItsItemTypeNames()
    {
        // ItemType 0 must be read as PostItem with its PostId and ItemType 1 as EFootprintItem.
        _respond = (_, _) => (200, "{\"Total\":2,\"Items\":[{\"Id\":1,\"ItemType\":0,\"PostId\":9},{\"Id\":2,\"ItemType\":1}]}");
        // The converter is added to this client's Converters; the typed page below is read through
        // it.
        var client = new Client(_baseUrl) { Converters = { new EvidenceItemConverter() } };

        var page = (await client.ExecuteRequest<TakeResult<EvidenceItem>>(
            new RestSharp.Portable.RestRequest("2/api/evidence/list"), CancellationToken.None)).Data;

        Assert.Equal(9, Assert.IsType<PostItem>(page.Items[0]).PostId);
        Assert.IsType<EFootprintItem>(page.Items[1]);
    }

    [Fact]
    public async Task VimeoSearch_ALinkWithItsOwnQuery_ReachesTheServerWhole()
    {
        string sent = null;
        // The listener decodes the link parameter, so matching the original proves the link's own
        // ? and & were encoded rather than split into separate query parameters.
        _respond = (request, _) => { sent = request.QueryString["link"]; return (200, "[]"); };
        var storage = new InMemoryTokensStorage();
        storage.Set(new TokenSet { AccessToken = "a1", RefreshToken = "r1" });
        var client = new Client(_baseUrl) { Authenticator = new Authenticator(new AuthService(_baseUrl), storage) };

        await new ApiService(client).Cases.SearchForVimeoVideo("5", "https://vimeo.com/76979871?h=8b1f2e&share=copy", CancellationToken.None);

        Assert.Equal("https://vimeo.com/76979871?h=8b1f2e&share=copy", sent);
    }

    /// <summary>
    /// Uses a client with no authenticator, so error statuses reach the caller without any token
    /// refresh.
    /// </summary>
    private async Task<ContentSettings> AnonymousContentSettings()
    {
        var response = await new Client(_baseUrl)
            .ExecuteRequest<ContentSettings>(new RestSharp.Portable.RestRequest("5/api/contentsettings"), CancellationToken.None);
        return response.Data;
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                // GetContextAsync throws once Dispose closes the listener; returning then ends the
                // loop quietly.
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }

            // The body is read in full before logging, so _seen holds complete form or JSON
            // bodies.
            var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
            lock (_seen)
            {
                _seen.Add($"{context.Request.HttpMethod} {context.Request.Url.PathAndQuery} {context.Request.Headers["Authorization"]} {body}");
            }

            var (status, json) = _respond(context.Request, body);
            var bytes = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            // Every reply is labelled JSON, even the HTML and empty bodies some tests send.
            context.Response.ContentType = "application/json; charset=utf-8";
            await context.Response.OutputStream.WriteAsync(bytes);
            // Closing the response sends it and frees the connection for the next request.
            context.Response.Close();
        }
    }
}
