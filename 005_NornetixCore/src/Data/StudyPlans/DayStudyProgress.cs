/*
 * Holds one day's progress as plain settable data. Each content type has a scheduled count, a
 * completed count and an optional flag, and there are overall completion and card figures plus
 * per-item dictionaries. The dictionaries start empty, so reading them needs no null check, though
 * a setter can still replace one with null. Nothing here computes or checks the figures; a
 * completed count above its scheduled count is kept as given.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.QBank;

namespace Nornetix.Core.Data.StudyPlans
{
	/// <summary>
	/// Progress of one plan day: counts by content type and progress per item, keyed by item id
	/// (exams by test code).
	/// </summary>
	public class DayStudyProgress
	{
		/// <summary>
		/// Completion and Total are nullable, unlike the per-type counts, so a missing value stays
		/// distinct from 0.
		/// </summary>
		public int? Completion { get; set; }

		public int? Total { get; set; }

		public int ScheduledActivitiesCount { get; set; }

		public int CompletedActivitiesCount { get; set; }

		public int ActivitiesCompletionCardsExcluded { get; set; }

		public int? ActivitiesMasteryCardsExcluded { get; set; }

		public int ScheduledQuestionsCount { get; set; }

		public int CompletedQuestionsCount { get; set; }

		public bool QuestionsOptional { get; set; }

		public int ScheduledCardsCount { get; set; }

		public int CompletedCardsCount { get; set; }

		public bool CardsOptional { get; set; }

		public int CardsCompletion { get; set; }

		public int? CardsMastery { get; set; }

		public int ScheduledArticlesCount { get; set; }

		public int CompletedArticlesCount { get; set; }

		public bool ArticlesOptional { get; set; }

		public int ScheduledVideosCount { get; set; }

		public int CompletedVideosCount { get; set; }

		public bool VideosOptional { get; set; }

		public int ScheduledCasesCount { get; set; }

		public int CompletedCasesCount { get; set; }

		public bool CasesOptional { get; set; }

		public int ScheduledExamsCount { get; set; }

		public int CompletedExamsCount { get; set; }

		public bool ExamsOptional { get; set; }

		public Dictionary<string, TopicStudyProgress> Topics { get; set; } = new Dictionary<string, TopicStudyProgress>();

		public Dictionary<string, int> Articles { get; set; } = new Dictionary<string, int>();

		public Dictionary<string, int> Videos { get; set; } = new Dictionary<string, int>();

		public Dictionary<string, int> Cases { get; set; } = new Dictionary<string, int>();

		public Dictionary<string, TestRunInfo> Exams { get; set; } = new Dictionary<string, TestRunInfo>();
	}

	/// <summary>
	/// Progress of one topic; QuestionsProgress may be null, which is distinct from 0.
	/// </summary>
	public class TopicStudyProgress
	{
		public int TopicProgress { get; set; }

		public int? QuestionsProgress { get; set; }
	}
}
