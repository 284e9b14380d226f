/*
 * An external YouTube video paired with its IsAgainst flag, held in YouTubeVideo.
 */
namespace Nornetix.Core.Data.Cases.PostNewCase;

public record YoutubeVideo
{
	public bool IsAgainst { get; set; }
	public ExternalVideoDetails YouTubeVideo { get; set; }
}
