/*
 * Contribution periods numbered 1 to 7 in order of growing span, up to AllTime.
 */
namespace Nornetix.Core.Data.Users
{
	public enum ContributionPeriod
	{
		Yesterday = 1,
		LastWeek = 2,
		LastMonth = 3,
		LastQuarter = 4,
		Last12Month = 5,
		Last3Years = 6,
		AllTime = 7
	}
}
