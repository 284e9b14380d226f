namespace Nornetix.Core.Data.Podcasts;

/// <summary> 
/// 
/// </summary> 
public class PodcastAnalyticsInfo
{
	/// <summary>
	/// 
	/// </summary>
	public Platform Platform { get; set; }
}
