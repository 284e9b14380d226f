/*
 * Profile privacy levels 1 to 4, each with a Description attribute; AllMembers is described as
 * Community, so text read from the attribute differs from its member name.
 */
using System.ComponentModel;

namespace Nornetix.Core.Data.Users
{
	public enum UserProfilePrivacyLevel
	{
		[Description("Private")]
		Private = 1,
		[Description("Colleagues")]
		Colleagues = 2,
		[Description("Community")]
		AllMembers = 3,
		[Description("Web")]
		Web = 4,
	}
}
