/*
 * Request body that makes a poll active or inactive; the flag is sent under the JSON key
 * make_active.
 */
using Newtonsoft.Json;

namespace Nornetix.Core.Data.Cases.PostNewCase;

public record PollActivationRequest
{
    [JsonProperty("make_active")]
    public bool MakeActive { get; set; }
}
