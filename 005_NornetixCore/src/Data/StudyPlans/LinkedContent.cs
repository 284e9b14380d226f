using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Data.Techniques;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.Data.Videos;

namespace Nornetix.Core.Data.StudyPlans
{
	/// <summary>
	/// A topic set for a plan day or an event session, with the number of its questions.
	/// </summary>
	public class LinkedTopic
	{
		public Topic Topic { get; set; }

		public int QuestionsCount { get; set; }
	}

	public class LinkedTechnique
	{
		public TechniqueGuideBrief Technique { get; set; }
	}

	public class LinkedArticle
	{
		public PostItem Article { get; set; }
	}

	public class LinkedVideo
	{
		public VideoBrief Video { get; set; }
	}

	public class LinkedCase
	{
		public CaseBrief Case { get; set; }
	}

	/// <summary>
	/// An exam of a plan day; SequenceNumber is its position among the day's exams.
	/// </summary>
	public class LinkedTest
	{
		public int SequenceNumber { get; set; }

		public TestInfo TestInfo { get; set; }
	}
}
