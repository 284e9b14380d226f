/*
 * Builds a case log form entirely in code and writes every edit straight into the view model's
 * `CurrentCaseLog`. The `IsLoaded` binding refills the form through `ShowCaseLog`. Submit, delete
 * and cancel only run view model commands. The faculty member is chosen in a popup that is added
 * to the activity's fragment manager, and this fragment, as its host, receives the chosen member
 * and removes the popup.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.CaseLogs;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Fragments.CaseLogs.FacultyMembers;

namespace Nornetix.UI.Droid.Fragments.CaseLogs
{
	/// <summary>
	/// A case log written or edited: its medical record number, the patient's age, the hospital
	/// and the faculty member (picked in the faculty members popup), then submitted, deleted or
	/// left.
	/// </summary>
	[NavigatableFragment(typeof(CaseLogEditorViewModel))]
	public class CaseLogEditorFragment : BaseViewModelFragment2<CaseLogEditorViewModel>, INavigationItemHost, ICaseLogFacultyMembersHost
	{
		private AppCompatEditText recordNumber;
		private AppCompatEditText age;
		private RadioGroup hospitals;
		private AppCompatButton faculty;
		private AppCompatButton delete;

		public NavigationItem NavigationItem { get; } = new NavigationItem();

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var form = new LinearLayout(Context) { Orientation = Orientation.Vertical };

			form.AddView(recordNumber = new AppCompatEditText(Context) { Hint = GetString(Resource.String.case_log_record_number) });
			// Edits are dropped while no case log is loaded; after that, each keystroke overwrites
			// MedicalRecordNumber.
			recordNumber.TextChanged += (_, _) => { if (ViewModel.CurrentCaseLog != null) ViewModel.CurrentCaseLog.MedicalRecordNumber = recordNumber.Text; };
			form.AddView(age = new AppCompatEditText(Context) { Hint = GetString(Resource.String.case_log_age) });
			// Text that does not parse stores 0: empty text or "abc" gives Age 0, and "42" gives
			// 42.
			age.TextChanged += (_, _) => { if (ViewModel.CurrentCaseLog != null) ViewModel.CurrentCaseLog.Age = int.TryParse(age.Text, out var years) ? years : 0; };
			form.AddView(hospitals = new RadioGroup(Context));
			form.AddView(faculty = new AppCompatButton(Context));
			// The popup goes into the activity's containerLayout, not into this fragment, so it is
			// closed through the activity's fragment manager in OnClose.
			faculty.Click += (_, _) => Activity.SupportFragmentManager.BeginTransaction()
				.Add(Resource.Id.containerLayout, new CaseLogFacultyMembersFragmentPopup())
				.Commit();

			var submit = new AppCompatButton(Context) { Text = GetString(Resource.String.case_log_submit) };
			submit.Click += (_, _) => ViewModel.SubmitCaseLogCommand.Execute(null);
			form.AddView(submit);
			form.AddView(delete = new AppCompatButton(Context) { Text = GetString(Resource.String.case_log_delete) });
			delete.Click += (_, _) => ViewModel.DeleteCaseLogCommand.Execute(null);
			var cancel = new AppCompatButton(Context) { Text = GetString(Resource.String.case_log_cancel) };
			cancel.Click += (_, _) => ViewModel.CancelCommand.Execute(null);
			form.AddView(cancel);

			var scroll = new ScrollView(Context);
			scroll.AddView(form);
			return scroll.MakeRelative();
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			Bindings.Add(this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
			Bindings.Add(this.SetBinding(() => ViewModel.IsLoaded).WhenSourceChanges(ShowCaseLog));
		}

		/// <summary>
		/// Fills the form from the loaded case log, and the hospitals to choose from.
		/// </summary>
		private void ShowCaseLog()
		{
			var caseLog = ViewModel.CurrentCaseLog;
			// Delete visibility is set before the load check, so it reflects editor mode even
			// while nothing is loaded.
			delete.Visibility = ViewModel.IsEditorMode ? ViewStates.Visible : ViewStates.Gone;
			if (!ViewModel.IsLoaded || caseLog == null)
				return;

			// Setting the text raises the TextChanged handlers above, which write the same values
			// back into the case log.
			recordNumber.Text = caseLog.MedicalRecordNumber;
			// An age of 0 shows the empty field with its hint; parsing that empty text yields 0
			// again, so the value holds.
			age.Text = caseLog.Age != 0 ? caseLog.Age.ToString() : null;
			ShowFaculty(caseLog.FacultyMember);
			// Options are cleared first, so each reload lists the hospitals only once.
			hospitals.RemoveAllViews();
			foreach (var hospital in ViewModel.Hospitals)
			{
				// Ids are compared as strings: a GroupLocationId of 12 checks the hospital whose
				// Id is "12".
				var option = new RadioButton(Context) { Text = hospital.Title, Checked = hospital.Id == caseLog.GroupLocationId.ToString() };
				option.Click += (_, _) =>
				{
					caseLog.Location = hospital;
					// A hospital Id that is not numeric makes Convert.ToInt32 throw inside the
					// click.
					caseLog.GroupLocationId = Convert.ToInt32(hospital.Id);
				};
				hospitals.AddView(option);
			}
		}

		private void ShowFaculty(UserInfo member)
		{
			// Trim drops the gap when a name part is empty, so a member with no first name shows
			// just the last name; with no member the button shows its prompt string.
			faculty.Text = member != null ? $"{member.FirstName} {member.LastName}".Trim() : GetString(Resource.String.case_log_faculty);
		}

		#region ICaseLogFacultyMembersHost

		public void OnClose(CaseLogFacultyMembersFragmentBase fragment)
		{
			// Removes the popup from the same activity fragment manager it was added to.
			Activity.SupportFragmentManager.BeginTransaction().Remove(fragment).Commit();
		}

		public void OnMemberSelected(UserInfo user)
		{
			ViewModel.CurrentCaseLog.FacultyMember = user;
			ViewModel.CurrentCaseLog.FacultyUserId = Convert.ToInt32(user.Id);
			ShowFaculty(user);
			// ToList takes a snapshot before each popup is removed, so every faculty members popup
			// is closed, including duplicates opened by repeated taps.
			foreach (var popup in Activity.SupportFragmentManager.Fragments.OfType<CaseLogFacultyMembersFragmentBase>().ToList())
				OnClose(popup);
		}

		#endregion
	}
}
