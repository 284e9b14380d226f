/*
 * Forwards closing and member selection to a host that the derived class supplies. The host is
 * looked up again on each call rather than stored.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Users;
using Nornetix.UI.Droid.Adapters.Base;

namespace Nornetix.UI.Droid.Fragments.CaseLogs.FacultyMembers
{
	public abstract class HostedCaseLogFacultyMembersPopup : CaseLogFacultyMembersFragmentBase
	{
		protected abstract ICaseLogFacultyMembersHost GetHost();

		protected override void Close()
		{
			GetHost().OnClose(this);
		}

		protected override void SetSelectedMember(UserInfo user)
		{
			GetHost().OnMemberSelected(user);
		}
	}
}
