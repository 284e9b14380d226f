namespace Nornetix.Core.Data.Cases.PostNewCase;

/// <summary>
/// A YouTube or Vimeo video found by a search.
/// </summary>
public record ExternalVideoDetails
{
	public static readonly ExternalVideoDetails Undefined = new();

	public string VideoId { get; set; }
	public string Title { get; set; }
	public string Description { get; set; }
	public string ChannelName { get; set; }
	public DateTime? PostedAt { get; set; }
	public long ViewCount { get; set; }
	public string ThumbnailUrl { get; set; }
	public string VideoLink { get; set; }
}
