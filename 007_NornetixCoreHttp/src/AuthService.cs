/*
 * Gets and renews OAuth-style token sets by posting to the "token" endpoint under the base URL.
 * Each call builds its own RestClient through CreateRestClient, runs the request with a
 * call-specific response handler, and disposes the client afterwards. UserAgent and HandlerFactory
 * are read when each client is created, so setting them affects later calls only.
 */
using System.Threading.Tasks;
using Nornetix.Core.Http.Misc;
using RestSharp.Portable;

namespace Nornetix.Core.Http;

public class AuthService : IAuthService
{
    private readonly string _baseUrl;

    public AuthService(string baseUrl)
    {
        _baseUrl = baseUrl;
    }

    public string UserAgent { get; set; }
    public IHttpMessageHandlerFactory HandlerFactory { get; set; }

    public async Task<TokenSet> GetTokens(string username, string password)
    {
        // Sends the password grant, with username and password as GetOrPost parameters on the
        // POST.
        var request = new RestRequest("token", System.Net.Http.HttpMethod.Post)
            .AddParameter("grant_type", "password", ParameterType.GetOrPost)
            .AddParameter("username", username, ParameterType.GetOrPost)
            .AddParameter("password", password, ParameterType.GetOrPost);

        // A fresh client is created per call, and `using` disposes it once the response has been
        // read.
        using var client = CreateRestClient();
        var response = await client.RunRequest<TokenSet>(request, new GetTokensResponseHandler()).ConfigureAwait(false);
        return response.Data;
    }

    public async Task<TokenSet> RefreshTokens(string refreshToken)
    {
        // Sends the refresh_token grant, which needs only the stored refresh token and no
        // credentials.
        var request = new RestRequest("token", System.Net.Http.HttpMethod.Post)
            .AddParameter("grant_type", "refresh_token", ParameterType.GetOrPost)
            .AddParameter("refresh_token", refreshToken, ParameterType.GetOrPost);

        using var client = CreateRestClient();
        var response = await client.RunRequest<TokenSet>(request, new RefreshTokensResponseHandler()).ConfigureAwait(false);
        return response.Data;
    }

    private RestClient CreateRestClient()
    {
        var client = RestClientFactory.CreateRestClient(_baseUrl, null, HandlerFactory);
        if (!string.IsNullOrEmpty(UserAgent))
        {
            // The header is added only when UserAgent is non-empty; otherwise the client's default
            // is kept.
            client.AddDefaultParameter("User-Agent", UserAgent, ParameterType.HttpHeader);
        }

        return client;
    }
}
