using System.Collections.Generic;

namespace Nornetix.Core.Data.StudyPlans
{
	/// <summary>
	/// Progress of a whole plan. DailyCompletion maps each 1-based day number to its completion.
	/// </summary>
	public class StudyProgress
	{
		public int Completion { get; set; }

		public int Total { get; set; }

		public Dictionary<int, int?> DailyCompletion { get; set; } = new Dictionary<int, int?>();

		public StudyProgressOverview Overview { get; set; } = new StudyProgressOverview();
	}

	/// <summary>
	/// Progress by content category; a category the plan does not have is null.
	/// </summary>
	public class StudyProgressOverview
	{
		public StudyProgressOverviewItem? Topics { get; set; }

		public StudyProgressOverviewItem? Cards { get; set; }

		public StudyProgressOverviewItem? Questions { get; set; }

		public StudyProgressOverviewItem? Articles { get; set; }

		public StudyProgressOverviewItem? Videos { get; set; }

		public StudyProgressOverviewItem? Cases { get; set; }

		public StudyProgressOverviewItem? Exams { get; set; }
	}

	public class StudyProgressOverviewItem
	{
		public int Count { get; set; }

		public int Completion { get; set; }

		public int Progress { get; set; }
	}
}
