using Newtonsoft.Json;

namespace Nornetix.Core.Data.SmartLearning;

/// <summary>
/// Changes only the goals that are set; a null goal is left out of the request.
/// </summary>
public record ConfigurationUpdateRequest
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int? DaysPerWeek { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int? MinutesPerDay { get; set; }
}
