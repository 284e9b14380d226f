/*
 * Holds an id and a title; with no JsonProperty attributes, Json.NET writes them as Id and Title.
 */
using Nornetix.Core;
using Newtonsoft.Json;

namespace Nornetix.Core.Data.Cases.PostNewCase;

public record Topic : IIdWithTitle
{
    public int Id { get; set; }
    public string Title { get; set; }
}
