using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.StudyPlans
{
	/// <summary>
	/// Points at one day of a study plan of a group; Day is 1-based.
	/// </summary>
	public class StudyPlanDayLink
	{
		public ObjectLink StudyPlan { get; set; }

		public string GroupId { get; set; }

		public int Day { get; set; }
	}
}
