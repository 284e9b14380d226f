/*
 * Pairs a numeric id with a title, mapped by Json.NET to the keys id and title.
 */
using Newtonsoft.Json;

namespace Nornetix.Core.Data.Cases.PostNewCase;

public record RelatedQuestion
{
    [JsonProperty("id")]
    public int Id { get; set; }
    [JsonProperty("title")]
    public string Title { get; set; }
}
