using Nornetix.Core.Data.Users;

namespace Nornetix.UI.Droid.Fragments.CaseLogs.FacultyMembers
{
	/// <summary>
	/// Screen under the faculty members popup that closes it and takes the chosen member.
	/// </summary>
	public interface ICaseLogFacultyMembersHost
	{
		void OnClose(CaseLogFacultyMembersFragmentBase fragment);

		void OnMemberSelected(UserInfo user);
	}
}
