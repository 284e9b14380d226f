namespace Nornetix.Core.Data.Podcasts;

/// <summary>
/// 
/// </summary>
public class PodcastSet
{
	/// <summary>
	/// 
	/// </summary>
	public Uri? ListingUrl { get; set; }
}
