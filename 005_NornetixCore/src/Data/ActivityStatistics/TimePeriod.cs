/*
 * Reporting periods numbered 1 to 6 in order of growing span, ending with AllTime.
 */
namespace Nornetix.Core.Data.ActivityStatistics
{
	public enum TimePeriod
	{
		Day = 1,
		Week = 2,
		Month = 3,
		Quarter = 4,
		Year = 5,
		AllTime = 6,
	}
}
