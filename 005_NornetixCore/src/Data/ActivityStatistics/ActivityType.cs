/*
 * Activity categories numbered from 1, so the default value 0 matches no member.
 */
namespace Nornetix.Core.Data.ActivityStatistics
{
	public enum ActivityType
	{
		Learning = 1,
		Teaching = 2,
		PatientCare = 3,
		Pass = 4
	}
}
