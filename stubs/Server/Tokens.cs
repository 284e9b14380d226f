// The plain stand-in of the app's server: the token endpoint. The password grant checks the user
// name and password against data/account.json's users; the refresh grant takes a refresh token it
// gave. Both answer new tokens; a bad grant answers the error the app's auth service reads.
using System.Text.Json.Nodes;

namespace Nornetix.Server;

public class Tokens
{
    readonly Store _store;
    readonly Dictionary<string, string> _access = new();
    readonly Dictionary<string, string> _refresh = new();

    public Tokens(Store store) => _store = store;

    public bool IsGiven(string? authorization)
    {
        lock (_access)
            return authorization != null && authorization.StartsWith("Bearer ") && _access.ContainsKey(authorization[7..]);
    }

    public (int, JsonNode?) Grant(JsonObject form)
    {
        string? userId = null;
        lock (_access)
        {
            if ((string?)form["grant_type"] == "password")
                userId = _store.Users.OfType<JsonObject>()
                    .FirstOrDefault(x => string.Equals((string?)x["UserName"], (string?)form["username"], StringComparison.OrdinalIgnoreCase)
                        && (string?)x["Password"] == (string?)form["password"])?["Id"]?.ToString();
            else if ((string?)form["grant_type"] == "refresh_token" && form["refresh_token"] is { } refresh)
                _refresh.Remove(refresh.ToString(), out userId);

            if (userId == null)
                return (400, new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "The user name or password is incorrect." });

            var access = Guid.NewGuid().ToString("N");
            var renewal = Guid.NewGuid().ToString("N");
            _access[access] = userId;
            _refresh[renewal] = userId;
            return (200, new JsonObject { ["access_token"] = access, ["token_type"] = "bearer", ["expires_in"] = 3600, ["refresh_token"] = renewal, ["user_id"] = userId });
        }
    }
}
