using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Data.Polls
{
	/// <summary>
	/// 
	/// </summary>
	public class Fraction
	{
		/// <summary>
		/// 
		/// </summary>
		public int Count { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public int Total { get; set; }
	}

	/// <summary>
	/// 
	/// </summary>
	public class OptionVotes
	{
		/// <summary>
		/// 
		/// </summary>
		public int OptionId { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public int Count { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public int Total { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public bool IsCurrentUserChoice { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public IDictionary<string, Fraction> SegmentFractions { get; } = new Dictionary<string, Fraction>();

		/// <summary>
		/// 
		/// </summary>
		public float Percentage => Total == 0 ? 0 : ((Count * 100) / Total);

		/// <summary>
		/// 
		/// </summary>
		public float PrecisePercentage => Total == 0 ? 0 : ((Count * 100F) / Total);

		/// <summary>
		/// 
		/// </summary>
		public Core.BusinessLogic.Efootprints.EFootprintPreview? EFootprintPreview { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public ArticleSet? ArticlesLink { get; set; }
	}

	/// <summary>
		/// 
		/// </summary>
	public class PollItem
	{
		/// <summary>
		/// 
		/// </summary>
		public string Id { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public Definition Definition { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public Voting Voting { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public bool Voted { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public bool AllowsSupportingEvidence { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public string[]? Images { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public ArticleSet? ArticlesLink { get; set; }
	}

	/// <summary>
	/// 
	/// </summary>
	public class PollListItem
	{
		/// <summary>
		/// 
		/// </summary>
		public string Id { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public string Identifier { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public string Question { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public DateTime UpdatedAt { get; set; }
	}

	/// <summary>
	/// 
	/// </summary>
	public class PollPreview
	{
		/// <summary>
		/// 
		/// </summary>
		public string Id { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public bool Voted { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public int Responses { get; set; }
	}

	/// <summary>
	/// 
	/// </summary>
	public class PollSet
	{
		/// <summary>
		/// 
		/// </summary>
		public IList<PollItem> Polls { get; } = new List<PollItem>();

		/// <summary>
		/// 
		/// </summary>
		public string Id { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public string ItemId { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public ItemType ItemType { get; set; }
	}

	/// <summary>
	/// 
	/// </summary>
	public record VoteCountriesInfo
	{
		/// <summary>
		/// 
		/// </summary>
		public int Count { get; set; }
	}

	/// <summary>
	/// 
	/// </summary>
	public class Voting
	{
		/// <summary>
		/// 
		/// </summary>
		public string PollId { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public OptionVotes[]? Votes { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public OptionVotes? OptionVotes(int optionId)
		{
			// Votes is read once, so the null test and the search below use the same array even if
			// the property is set again in between.
			var votes = Votes;
			// The result is null when Votes is null or no entry has this optionId. With duplicate
			// ids, the first entry in array order wins. Total below takes the poll total from the
			// first entry alone, so each entry's Total is taken to be the same, and an empty or
			// null array gives 0. On the returned entry, Percentage divides integers before
			// widening, so 1 of 3 gives 33. PrecisePercentage gives about 33.33. Both are 0 when
			// Total is 0.
			return votes?.FirstOrDefault(x => x.OptionId == optionId);
		}

		/// <summary>
		/// 
		/// </summary>
		public int Total => Votes?.FirstOrDefault()?.Total ?? 0;

		/// <summary>
		/// 
		/// </summary>
		public IList<ObjectLink> Segments { get; } = new List<ObjectLink>();

		/// <summary>
		/// 
		/// </summary>
		public int ArticlesCount { get; set; }
	}

	/// <summary>
	/// 
	/// </summary>
	public class Definition
	{
		/// <summary>
		/// 
		/// </summary>
		public string Question { get; set; } = null!;

		/// <summary>
		/// 
		/// </summary>
		public Option[] Options { get; set; } = null!;
	}

	/// <summary>
	/// 
	/// </summary>
	public class Option
	{
		/// <summary>
		/// 
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// 
		/// </summary>
		public string Text { get; set; } = null!;
	}
}
