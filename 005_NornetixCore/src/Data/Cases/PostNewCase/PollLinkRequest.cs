/*
 * Carries one poll id, which Json.NET reads and writes under the JSON key poll_id.
 */
using Newtonsoft.Json;

namespace Nornetix.Core.Data.Cases.PostNewCase;

public record PollLinkRequest
{
    [JsonProperty("poll_id")]
    public int PollId { get; set; } 
}
