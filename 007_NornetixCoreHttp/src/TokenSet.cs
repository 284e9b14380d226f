/*
 * Token response body whose JsonProperty attributes map the snake_case JSON fields onto these
 * properties.
 */
using Newtonsoft.Json;

namespace Nornetix.Core.Http;

public class TokenSet
{
    [JsonProperty("access_token")]
    public string AccessToken { get; set; }

    [JsonProperty("refresh_token")]
    public string RefreshToken { get; set; }

    [JsonProperty("user_id")]
    public string UserId { get; set; }
}
