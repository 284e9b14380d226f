namespace Nornetix.Core.Data.StudyPlans
{
	/// <summary>
	/// A study plan of the user: its dates and how its days are run. Duration is in days.
	/// </summary>
	public class UserStudyPlanInfo
	{
		public string Id { get; set; }

		public string? Title { get; set; }

		public DateTime StartDate { get; set; }

		public int Duration { get; set; }

		public ExecutionType ExecutionType { get; set; }
	}
}
