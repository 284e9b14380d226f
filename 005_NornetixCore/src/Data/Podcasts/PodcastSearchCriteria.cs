using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.Podcasts;

/// <summary> 
/// 
/// </summary>
public class PodcastSearchCriteria
{
	/// <summary>
	/// 
	/// </summary>
	public string? Query { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public string? Specialty { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public ContentOrder Order { get; set; }
}
