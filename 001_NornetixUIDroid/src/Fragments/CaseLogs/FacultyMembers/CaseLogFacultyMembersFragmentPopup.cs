/*
 * Takes its host from the second-to-last fragment in the activity's fragment manager. It throws
 * InvalidOperationException when that entry is null or does not implement the host interface.
 */
using System;
using AndroidX.Fragment.App;

namespace Nornetix.UI.Droid.Fragments.CaseLogs.FacultyMembers
{
	public class CaseLogFacultyMembersFragmentPopup : HostedCaseLogFacultyMembersPopup
	{
		protected override ICaseLogFacultyMembersHost GetHost()
		{
			var parent = Activity.SupportFragmentManager.Fragments[Activity.SupportFragmentManager.Fragments.Count-2];
			if(parent==null)
				throw new InvalidOperationException("No parent fragment found.");

			if (parent is not ICaseLogFacultyMembersHost host)
				throw new InvalidOperationException($"Hosting fragment must implement ICaseLogFacultyMembersHost interface. Fragment: {parent.GetType()}");

			return host;
		}
	}
}
