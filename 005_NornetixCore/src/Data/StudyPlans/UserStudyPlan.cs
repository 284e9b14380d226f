using System.Collections.Generic;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.StudyPlans
{
	/// <summary>
	/// A study plan as the user runs it from StartDate.
	/// </summary>
	public class UserStudyPlan
	{
		public DateTime StartDate { get; set; }

		public StudyPlanDetails Plan { get; set; }

		public string Title { get; set; }
	}

	/// <summary>
	/// The envelope the active plan comes in.
	/// </summary>
	public class UserStudyPlanWrapper
	{
		public UserStudyPlan Content { get; set; }
	}

	/// <summary>
	/// The days of a plan, in order, with the specialties and day groups they refer to.
	/// </summary>
	public class StudyPlanDetails
	{
		public List<DayBrief> Days { get; set; } = new List<DayBrief>();

		public List<ObjectLink> Specialties { get; set; } = new List<ObjectLink>();

		public List<DayGroup> DayGroups { get; set; } = new List<DayGroup>();
	}

	public class DayBrief
	{
		public string PrimarySpecialtyId { get; set; }

		public string DayGroupId { get; set; }
	}

	public class DayGroup
	{
		public string Id { get; set; }

		public string ColorCode { get; set; }
	}
}
