using System.Collections.Generic;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.StudyPlans
{
	/// <summary>
	/// The content of one plan day, its progress, the links to take or retake its cards and
	/// questions, and the event sessions of that day.
	/// </summary>
	public class UserDayStudy
	{
		public ObjectLink PrimarySpecialty { get; set; }

		public List<LinkedTopic> Topics { get; set; } = new List<LinkedTopic>();

		public List<LinkedTechnique> Techniques { get; set; } = new List<LinkedTechnique>();

		public List<LinkedArticle> Articles { get; set; } = new List<LinkedArticle>();

		public List<LinkedVideo> Videos { get; set; } = new List<LinkedVideo>();

		public List<LinkedCase> Cases { get; set; } = new List<LinkedCase>();

		public List<LinkedTest> Tests { get; set; } = new List<LinkedTest>();

		public List<ExternalLink> Links { get; set; } = new List<ExternalLink>();

		public DayStudyProgress Progress { get; set; }

		public ResourceLink? CardsLink { get; set; }

		public ResourceLink? QuestionsLink { get; set; }

		public ResourceLink? TakeDueCardsLink { get; set; }

		public ResourceLink? RetakeCardsLink { get; set; }

		public ResourceLink? TakeDueQuestionsLink { get; set; }

		public ResourceLink? RetakeQuestionsLink { get; set; }

		public List<StudyPlanDayEventSession> StudyPlanDayEventSessions { get; set; } = new List<StudyPlanDayEventSession>();
	}
}
