using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Content;

namespace Nornetix.Core.Data.Podcasts;

/// <summary> 
/// 
/// </summary>
public class PodcastItem
{
	/// <summary>
	/// 
	/// </summary>
	public string Id { get; set; } = null!;

	/// <summary> 
	/// 
	/// </summary>
	public string Title { get; set; } = null!;

	/// <summary>
	/// 
	/// </summary>
	public ObjectLink? Specialty { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public ObjectLink? Topic { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public string? AssetUrl { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public string? ArtworkUrl { get; set; }

	/// <summary>
	/// 
	/// </summary> 
	public int Duration { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public DateTime CreatedOn { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public string? Description { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public bool Primary { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public RatingValue? Rating { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public UserBrief? Author { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public PracticeBrief? Sponsor { get; set; }
}
