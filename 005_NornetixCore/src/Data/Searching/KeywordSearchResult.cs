using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.DataContracts.QBank;

namespace Nornetix.Core.Data.Searching;

/// <summary>
/// 
/// </summary>
public class KeywordSearchHit
{
	/// <summary>
	/// 
	/// </summary>
	public TopicSearchHit? TopicHit { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public CaseBrief? CaseHit { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public EventConnectionListItem? EventConnectionHit { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public EventListItem? EventHit { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public ArticleListItem? ArticleHit { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public PodcastListItem? PodcasHit { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public QuestionContract? QuestionHit { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public TechniqueGuideSearchHit? TechniqueGuideHit { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public UserInfo? UserHit { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public VideoBrief? VideoHit { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public string Type { get; set; } = null!;

	/// <summary>
	/// 
	/// </summary>
	public string Id { get; set; } = null!;

	/// <summary>
	/// 
	/// </summary>
	public string Key { get; set; } = null!;

	/// <summary>
	/// 
	/// </summary>
	public string Title { get; set; } = null!;

	/// <summary>
	/// 
	/// </summary>
	public string Category { get; set; } = null!;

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
	public EvidenceTypeEnum ImportanceLevel { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public int RelevanceScore { get; set; }
}

/// <summary>
/// 
/// </summary>
public class KeywordSearchHits : TakeResult<KeywordSearchHit>;

/// <summary>
/// 
/// </summary>
public class KeywordSearchResult
{
	/// <summary>
	/// 
	/// </summary>
	public TakeResult<KeywordSearchHit> SearchHits { get; set; } = null!;

	/// <summary>
	/// 
	/// </summary>
	public Dictionary<int, long> ResultsMap { get; set; } = null!;

	/// <summary>
	/// 
	/// </summary>
	public long TotalResultsCount { get; set; }

	/// <summary>
	/// 
	/// </summary>
	public List<SortFiltersMapOption> SortFiltersForResult { get; set; } = null!;
}
