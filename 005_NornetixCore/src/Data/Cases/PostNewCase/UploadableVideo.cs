/*
 * Describes a video by title, description and an is_against flag; Description maps to the JSON key
 * youtube_description.
 */
using Newtonsoft.Json;

namespace Nornetix.Core.Data.Cases.PostNewCase;

public record UploadableVideo
{
    [JsonProperty("is_against")]
    public bool IsAgainst { get; set; }
    [JsonProperty("title")]
    public string Title { get; set; }
    [JsonProperty("youtube_description")]
    public string Description { get; set; }
}
