using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Content;

namespace Nornetix.Core.Data.Podcasts;

/// <summary>
/// 
/// </summary>
public class PodcastListItem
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
	public string AssetUrl { get; set; } = null!;

	/// <summary>
	/// 
	/// </summary>
	public string ArtworkUrl { get; set; } = null!;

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
	public UserBrief? Author { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public PracticeBrief? Sponsor { get; set; }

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
	/// Converts this instance to equivalent <see cref="ObjectLink"/> instance.
	/// </summary>
	/// <returns><see cref="ObjectLink"/> instance that references this <see cref="PodcastListItem"/> object.</returns>
	public ObjectLink AsObjectLink()
	{
		// Only Id and Title are carried into the link.
		return new ObjectLink { Id = Id, Title = Title };
	}

	/// <summary>
	/// 
	/// </summary>
	public string Path
	{
		get
		{
			if (Topic == null)
			{
				// Path never returns null. It is empty when there is neither a topic nor a
				// specialty.
				return Specialty?.Title ?? "";
			}
			else
			{
				// A null specialty title concatenates as empty, so a topic without a specialty
				// gives a leading separator. For example, "Cardiology" and "Arrhythmia" give
				// "Cardiology - Arrhythmia", while no specialty gives " - Arrhythmia".
				return $"{Specialty?.Title + " - " + Topic.Title}";
			}
		}
	}
}
