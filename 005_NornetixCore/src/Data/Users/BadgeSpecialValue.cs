/*
 * Special badge marks: None is 0, followed by Top5 and Top10.
 */
namespace Nornetix.Core.Data.Users
{
	public enum BadgeSpecialValue
	{
		None = 0,
		Top5 = 1,
		Top10 = 2
	}
}
