using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;

namespace Nornetix.Core.Data.Searching;

/// <summary>
///
/// </summary>
public class SearchHit
{
	/// <summary>
	/// Gets or sets the type of the search hit.
	/// </summary>
	public string Type { get; set; } = null!;

	/// <summary>
	/// Gets or sets the identifier of the item.
	/// </summary>
	public string Id { get; set; } = null!;

	/// <summary>
	/// Gets or sets the key. Usually for internal use.
	/// </summary>
	public string? Key { get; set; }

	/// <summary>
	/// Gets or sets the title of the search hit item.
	/// </summary>
	public string Title { get; set; } = null!;

	/// <summary>
	/// Gets or sets the category of the search hit item.
	/// </summary>
	public string? Category { get; set; }

	/// <summary>
	/// Gets or sets the relative URL to an image that will be displayed in front of the search hit item.
	/// </summary>
	public string? IconUrl { get; set; }

	/// <summary>
	/// Gets or sets the search hit item properties.
	/// </summary>
	public Dictionary<string, object>? Properties { get; set; }

	/// <summary>
	/// 
	/// </summary>
	/// <returns></returns>
	public string? GetPrefix()
	{
		// Type is matched exactly against the WellKnownSearchHitTypes constants. Any other type,
		// including Topic, Video and a null Type, falls through and gets no prefix.
		switch (Type)
		{
			case WellKnownSearchHitTypes.Case:
				// Case ids get a "C" marker after the label. For example, Id "123" gives "ID:
				// C123".
				return "ID: C" + Id;

			case WellKnownSearchHitTypes.Post:
				// Key is optional on a hit, so a Post has a prefix only when Key is non-empty.
				// Otherwise the break leads to the null return below.
				if (!String.IsNullOrEmpty(Key))
				{
					return "PMID: " + Key;
				}
				break;

			case WellKnownSearchHitTypes.Question:
				// Questions are labelled with the bare Id. For example, Id "42" gives "QID: 42".
				return "QID: " + Id;

			case WellKnownSearchHitTypes.Test:
				// For tests the Id itself is shown as the code.
				return "CODE: " + Id;
		}
		return null;
	}
}

/// <summary>
/// 
/// </summary>
public static class SearchHitExtensions
{
	/// <summary>
	/// 
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="hit"></param>
	/// <param name="name"></param>
	/// <returns></returns>
	public static T? GetProperty<T>(this SearchHit hit, string name)
	{
		// Null comes back as default(T), the same as a missing name or a mismatched type. For
		// value types this is 0 or false, which can't be told apart from a stored 0 or false.
		if (hit.Properties == null)
		{
			return default;
		}
		if (!hit.Properties.TryGetValue(name, out object? val))
		{
			return default;
		}			
		// This is an exact type test with no conversion. A boxed long does not match T = int, and
		// a stored null never matches, so both give default.
		if (val is T)
		{
			return (T)val;
		}
		return default;
    }
}

/// <summary>
///
/// </summary>
public class SearchResult : TakeResult<SearchHit>;

/// <summary>
/// 
/// </summary>
public class SortFiltersMapOption
{
	/// <summary>
	/// 
	/// </summary>
	public string SortKey { get; set; } = null!;

	/// <summary>
	/// 
	/// </summary>
	public int SortOrder { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public string SortUrlParamName { get; set; } = null!;
}

/// <summary>
/// 
/// </summary>
public class TechniqueGuideSearchHit
{
	/// <summary>
	/// Id of the Techniques Guide
	/// </summary>
	public int TechniqueId { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public bool IsTechniqueGuide { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public string Title { get; set; } = null!;

	/// <summary>
	/// 
	/// </summary>
	public EvidenceTypeEnum? ImportanceLevel { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public int TechniqueSubspecialtyId { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public int? TopicSubspecialtyId { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public string? TopicSubspecialtyName { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public string? TopicTitle { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public ObjectLink? Specialty => TopicSubspecialtyId != null ? new ObjectLink(TopicSubspecialtyId.Value.ToString(), TopicSubspecialtyName) : null;

	/// <summary>
	/// 
	/// </summary>
	public string? TechniqueGuideTypeLabel { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public List<UserBrief>? Authors { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public List<CptCodes.CptCode>? CptCodes { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public int RelevanceScore { get; set; }
}

/// <summary>
/// 
/// </summary>
public class TopicSearchHit
{
	/// <summary>
	/// 
	/// </summary>
	public int TopicId { get; set; }

	/// <summary>
    /// 
    /// </summary>
    public string Title { get; set; } = null!;

	/// <summary>
	/// 
	/// </summary>
	public string? TopicUrl { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public string? TopicSection { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public List<UserBrief>? Authors { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public DateTime PostedOn { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public int SubspecialtyId { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public string? SubspecialityName { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public LinkedImage[]? Images { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public int ProgressValue { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public decimal Rating { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public int RatingCount { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public bool HasPrimaryPodcast { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public EvidenceTypeEnum ImportanceLevel { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public int RelevanceScore { get; set; }
}

/// <summary>
/// 
/// </summary>
public class WellKnownSearchHitTypes
{
	/// <summary>
	/// 
	/// </summary>
	public const string Topic = nameof(Topic);

	/// <summary>
	/// 
	/// </summary>
	public const string TechniqueGuide = "Topic.TechniqueGuide";

	/// <summary>
	/// 
	/// </summary>
	public const string Case = nameof(Case);

	/// <summary>
	/// 
	/// </summary>
	public const string Post = nameof(Post);

	/// <summary>
	/// 
	/// </summary>
	public const string Question = nameof(Question);

	/// <summary>
	/// 
	/// </summary>
	public const string Test = nameof(Test);

	/// <summary>
	/// 
	/// </summary>
	public const string Event = nameof(Event);

	/// <summary>
	/// 
	/// </summary>
	public const string Video = nameof(Video);

	/// <summary>
	/// 
	/// </summary>
	public const string Podcast = nameof(Podcast);

	/// <summary>
	/// 
	/// </summary>
	public const string EventsConnection = nameof(EventsConnection);

	/// <summary>
	/// 
	/// </summary>
	public const string User = nameof(User);

	/// <summary>
	/// 
	/// </summary>
	public const string Hospital = nameof(Hospital);

	/// <summary>
	/// 
	/// </summary>
	public const string Fellowship = nameof(Fellowship);

	/// <summary>
	/// 
	/// </summary>
	public const string Sponsor = nameof(Sponsor);
}
