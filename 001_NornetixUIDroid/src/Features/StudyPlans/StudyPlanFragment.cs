/*
 * Draws a study plan into the `days` container, either as month grids or as one row per day. The
 * view model's `Plan` binding triggers `ShowPlan`, which clears the container and rebuilds it with
 * `CreateMonth` or `CreateDay`, depending on `ViewModel.Mode`. Both builders turn a tap into
 * `ViewDay` with the plan's day index. Calendar mode keeps month folding in a `Calendar` object
 * that the title click handlers capture. List mode subscribes each row to that day's progress.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Calendar = Nornetix.Core.Presentation.StudyPlans.Calendar;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
	/// <summary>
	/// A study plan's days, as a calendar of months (a month's title folds it) or as a list of days
	/// with their specialty and progress; a tapped day opens it.
	/// </summary>
	[NavigatableFragment(typeof(StudyPlanViewModel), HostInActivity = true)]
	public class StudyPlanFragment : BaseViewModelFragment2<StudyPlanViewModel>, INavigationItemHost
	{
		/// <summary>
		/// Each week row of a month grid has exactly this many cells.
		/// </summary>
		private const int DaysInWeek = 7;

		private LinearLayout days;

		public NavigationItem NavigationItem { get; } = new();

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.fragment_study_plan, container, false);
			days = view.FindViewById<LinearLayout>(Resource.Id.days);
			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			Bindings.Add(
				this.SetBinding(() => ViewModel.Load.State)
					.WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
				this.SetBinding(() => ViewModel.Plan)
					.WhenSourceChanges(ShowPlan));
		}

		private void ShowPlan()
		{
			// Clearing first means a rebind never stacks a second copy of the plan, and a null
			// plan leaves the container empty.
			days.RemoveAllViews();
			var plan = ViewModel.Plan;
			if (plan == null)
				return;

			// A new Calendar is built on every redraw, so the months' fold state resets whenever
			// the plan changes; the title handlers in CreateMonth read and write this instance.
			var calendar = new Calendar(plan.StartDate, plan.Duration);
			if (ViewModel.Mode == DisplayMode.Calendar)
			{
				// The month of today opens; a plan that is not running opens its first month.
				if (ViewModel.Today >= calendar.StartDate.Date && ViewModel.Today <= calendar.EndDate.Date)
					calendar.CollapseAllExceptMonthForDate(ViewModel.Today);
				for (var month = 0; month < calendar.NumberOfMonths; month++)
					days.AddView(CreateMonth(plan, calendar, month));
			}
			else
			{
				// Indexes run from 0 to Duration - 1, so a Duration of 0 shows no rows.
				for (var day = 0; day < plan.Duration; day++)
					days.AddView(CreateDay(plan, calendar, day));
			}
		}

		private View CreateMonth(StudyPlan plan, Calendar calendar, int monthIndex)
		{
			var month = calendar.GetMonth(monthIndex);
			var layout = new LinearLayout(Context) { Orientation = Orientation.Vertical };
			var title = new TextView(Context) { Text = calendar.GetMonthTitle(monthIndex) };
			layout.AddView(title);

			var weeks = new LinearLayout(Context) { Orientation = Orientation.Vertical };
			// The grid is built empty first (NumberOfWeeks rows of seven cells) so that each date
			// can then be placed by row and column; cells that no date reaches stay blank and take
			// no tap.
			var rows = new LinearLayout[month.NumberOfWeeks];
			for (var row = 0; row < rows.Length; row++)
			{
				rows[row] = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
				for (var column = 0; column < DaysInWeek; column++)
					rows[row].AddView(new TextView(Context), new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1));
				weeks.AddView(rows[row]);
			}

			for (var offset = 0; offset < month.DaysCount; offset++)
			{
				// Declared inside the loop body, so each cell's click handler captures its own day
				// index rather than the last one.
				var dayIndex = calendar.GetDayIndex(monthIndex, offset);
				var date = month.GetDate(offset);
				var cell = (TextView)rows[month.GetWeekRowIndexByOffest(offset)].GetChildAt(month.GetDayColumnIndexByOffset(offset));
				cell.Text = date.Day.ToString();
				cell.SetTextColor(plan.GetDayColorCode(dayIndex).HexAsColor());
				if (date == ViewModel.Today)
					cell.SetTypeface(null, TypefaceStyle.Bold);
				cell.Click += (sender, args) => ViewModel.ViewDay.Execute(dayIndex);
			}

			// The fold state comes from the calendar: months folded by
			// CollapseAllExceptMonthForDate start hidden.
			weeks.Visibility = calendar.IsCollapsed(monthIndex) ? ViewStates.Gone : ViewStates.Visible;
			title.Click += (sender, args) =>
			{
				// The toggle is stored in the shared calendar before visibility is reread from it,
				// so the view and the fold state stay in step.
				calendar.SetCollapsed(monthIndex, !calendar.IsCollapsed(monthIndex));
				weeks.Visibility = calendar.IsCollapsed(monthIndex) ? ViewStates.Gone : ViewStates.Visible;
			};
			layout.AddView(weeks);
			return layout;
		}

		private View CreateDay(StudyPlan plan, Calendar calendar, int dayIndex)
		{
			var row = LayoutInflater.From(Context).Inflate(Resource.Layout.item_study_plan_day, days, false);
			var date = calendar.GetDate(dayIndex);
			// The label is 1-based: index 0 reads "Day 1".
			row.FindViewById<TextView>(Resource.Id.title).Text = $"Day {dayIndex + 1}";
			row.FindViewById<TextView>(Resource.Id.date).Text = date.ToShortDateString();
			var specialty = row.FindViewById<TextView>(Resource.Id.specialty);
			// If GetSpecialty returns null, the text is null and the field shows nothing.
			specialty.Text = plan.GetSpecialty(plan.GetSpecialtyId(dayIndex))?.Title;
			specialty.SetTextColor(plan.GetDayColorCode(dayIndex).HexAsColor());
			// A progress without a value leaves the field blank; a value of 45 reads "45%".
			var progress = row.FindViewById<TextView>(Resource.Id.progress);
			// The day's progress follows the plan's refreshes for as long as the view lives.
			Subscriptions.Add(plan.GetProgress(dayIndex).Subscribe(value =>
				progress.Text = value.HasValue ? $"{value}%" : string.Empty));
			if (date == ViewModel.Today)
				row.FindViewById<TextView>(Resource.Id.title).SetTypeface(null, TypefaceStyle.Bold);
			row.Click += (sender, args) => ViewModel.ViewDay.Execute(dayIndex);
			return row;
		}
	}
}
