/*
 * Badge categories, with NotSet as 0 and the kinds numbered 1 to 7.
 */
namespace Nornetix.Core.Data.Users
{
	public enum BadgeType
	{
		NotSet = 0,
		Learning = 1,
		Teaching = 2,
		PatientCare = 3,
		Progress = 4,
		ApplicationStreak = 5,
		TopContributor = 6,
		Highlight = 7,
	}
}
