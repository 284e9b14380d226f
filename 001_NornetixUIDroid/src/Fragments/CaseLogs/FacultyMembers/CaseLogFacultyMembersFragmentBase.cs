/*
 * Shows a case log's faculty list as a list that pages in more rows and hands the chosen member to
 * the subclass. OnCreate gets the view model, and OnCreateView builds an adapter over its
 * FacultyList. The view model is started in OnStart and stopped in OnStop. Scrolling to the end
 * asks for the next page. A tap first tells the view model, then calls SetSelectedMember. Handlers
 * attached in OnCreateView are detached in OnDestroyView, so a recreated view never gets them
 * twice.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.CaseLogs.FacultyMembers;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.Base;

namespace Nornetix.UI.Droid.Fragments.CaseLogs.FacultyMembers
{
	/// <summary>
	/// Paged list of faculty members for a case log; tapping one hands it to SetSelectedMember,
	/// the close button calls Close.
	/// </summary>
	public abstract class CaseLogFacultyMembersFragmentBase : BaseFragment
	{
		private ListView membersList;
		private LinearLayout closeView;
		private InfiniteCollectionExAdapter<UserInfo, InfiniteCollectionEx<UserInfo>, FacultyMemberViewHolder> adapter;

		public FacultyListViewModel FacultyCollection { get; private set; }

		protected abstract void Close();

		protected abstract void SetSelectedMember(UserInfo user);

		public override void OnCreate(Bundle savedInstanceState)
		{
			// Set in OnCreate, so it exists before OnCreateView, which runs later in the
			// lifecycle, builds the adapter over its FacultyList.
			FacultyCollection = ViewModelFactory.Instance.Faculty();

			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.fragment_case_log_faculty_members, null);

			membersList = view.FindViewById<ListView>(Resource.Id.list);
			closeView = view.FindViewById<LinearLayout>(Resource.Id.closeView);

			// The adapter shares the view model's FacultyList, so a row's position and the
			// collection's index stay the same.
			adapter = new InfiniteCollectionExAdapter<UserInfo, InfiniteCollectionEx<UserInfo>, FacultyMemberViewHolder>(FacultyCollection.FacultyList, Resource.Layout.item_faculty_member);
			membersList.Adapter = adapter;

			membersList.ItemClick += MembersList_ItemClick;
			membersList.Scroll += MembersList_Scroll;
			closeView.Click += CloseView_Click;

			return view;
		}

		public override void OnStart()
		{
			base.OnStart();
			// Started after the base and stopped before it, so the view model runs only while the
			// fragment is started.
			FacultyCollection.Start();
		}

		public override void OnStop()
		{
			FacultyCollection.Stop();
			base.OnStop();
		}

		public override void OnDestroyView()
		{
			membersList.ItemClick -= MembersList_ItemClick;
			membersList.Scroll -= MembersList_Scroll;
			closeView.Click -= CloseView_Click;

			base.OnDestroyView();
		}

		private void MembersList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// No header rows are added to this ListView, so the click position is the collection
			// index.
			var member = adapter[e.Position];
			// The view model hears of the selection before the subclass gets it, and the subclass
			// may close the screen.
			FacultyCollection.OnFacultyMemberHasBeenSelected(member);
			SetSelectedMember(member);
		}

		private void MembersList_Scroll(object sender, AbsListView.ScrollEventArgs e)
		{
			// The next page is asked for once the last row is on screen.
			if (FacultyCollection.FacultyList.HasMore && e.FirstVisibleItem + e.VisibleItemCount == e.TotalItemCount)
			{
				// Example: first visible row 10 and 5 rows visible out of 15 gives 10 + 5 = 15, so
				// a page is requested; scroll events keep arriving at the bottom, and
				// ExecuteIfNotRunning stops a second load while one runs.
				FacultyCollection.FacultyList.LoadMore.ExecuteIfNotRunning();
			}
		}

		private void CloseView_Click(object sender, EventArgs e)
		{
			Close();
		}

		public class FacultyMemberViewHolder : Java.Lang.Object, IViewHolder<UserInfo>
		{
			private TextView name;
			private TextView specialty;

			public void Initialize(View view)
			{
				name = view.FindViewById<TextView>(Resource.Id.facultyMemberName);
				specialty = view.FindViewById<TextView>(Resource.Id.facultyMemberSpecialty);
			}

			public void UpdateData(UserInfo model)
			{
				// Trim drops the joining space when a name part is empty, e.g. "" and "Smith" give
				// "Smith", not " Smith".
				name.Text = $"{model.FirstName} {model.LastName}".Trim();
				specialty.Text = model.Specialty;
			}
		}
	}
}
