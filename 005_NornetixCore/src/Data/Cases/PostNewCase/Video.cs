/*
 * An uploaded video with its IsAgainst flag; being a record, equality compares values.
 */
using Nornetix.Core.Data.Videos;

namespace Nornetix.Core.Data.Cases.PostNewCase;

public record Video
{
	public bool IsAgainst { get; set; }
	public int Id { get; set; }
	public VideoBrief Content { get; set; }
}
