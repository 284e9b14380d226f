/*
 * Holds one event session of a plan day as settable data; every list and dictionary starts empty.
 * HasPreReading looks only at the eight linked-content lists: topics, techniques, articles,
 * videos, cases, exams, documents and links. Moderators, exam run info, item progress, timeslots
 * and blocks don't count, so a session that has only timeslots reports no pre-reading.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.QBank;

namespace Nornetix.Core.Data.StudyPlans
{
	/// <summary>
	/// An event session on a plan day: when and where it is held, who moderates it, its pre-reading
	/// and its schedule.
	/// </summary>
	public class StudyPlanDayEventSession
	{
		public int EventId { get; set; }

		public int EventSessionId { get; set; }

		public int CoreTypeId { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// StartTime and EndTime may each be null on their own, and nothing here checks that the
		/// start comes before the end.
		/// </summary>
		public TimeSpan? StartTime { get; set; }

		public TimeSpan? EndTime { get; set; }

		public string Location { get; set; }

		public List<UserBrief> Moderators { get; set; } = new List<UserBrief>();

		public List<LinkedTopic> EventSessionTopics { get; set; } = new List<LinkedTopic>();

		public List<LinkedTechnique> EventSessionTechniques { get; set; } = new List<LinkedTechnique>();

		public List<LinkedArticle> EventSessionArticles { get; set; } = new List<LinkedArticle>();

		public List<LinkedVideo> EventSessionVideos { get; set; } = new List<LinkedVideo>();

		public List<LinkedCase> EventSessionCases { get; set; } = new List<LinkedCase>();

		public List<LinkedTest> EventSessionExams { get; set; } = new List<LinkedTest>();

		public List<Files.File> EventSessionDocuments { get; set; } = new List<Files.File>();

		public List<ExternalLink> EventSessionLinks { get; set; } = new List<ExternalLink>();

		/// <summary>
		/// Exam run info is keyed by string and kept apart from EventSessionExams; nothing here
		/// keeps the two in step.
		/// </summary>
		public Dictionary<string, TestRunInfo> ExamsRunInfo { get; set; } = new Dictionary<string, TestRunInfo>();

		public List<SessionContentItemProgress> ContentItemsProgress { get; set; } = new List<SessionContentItemProgress>();

		public List<Timeslot> Timeslots { get; set; } = new List<Timeslot>();

		public List<TimeslotBlock> TimeslotBlocks { get; set; } = new List<TimeslotBlock>();

		/// <summary>
		/// True when any pre-reading list has an item.
		/// </summary>
		public bool HasPreReading() =>
			EventSessionTopics.Count > 0 || EventSessionTechniques.Count > 0 || EventSessionArticles.Count > 0 ||
			EventSessionVideos.Count > 0 || EventSessionCases.Count > 0 || EventSessionExams.Count > 0 ||
			EventSessionDocuments.Count > 0 || EventSessionLinks.Count > 0;
	}
}
