/*
 * Builds the smart-learning dashboard in code and keeps it in step with UserDashboardViewModel.
 * From top to bottom it holds the date, the plan track, the time left, a mode selector and a
 * scrolling panel area. Bindings set in OnViewCreated call Update or ShowPlan on the UI thread
 * when the load state, loaded flag, busy flag, mode, sessions, plan or timer change. Update
 * rebuilds the panel area from scratch for the selected mode. The Watch methods keep event
 * subscriptions on exactly the plan, sessions widget and activity panels currently shown, so
 * changes inside those objects also redraw, and OnDestroyView drops every one of them.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.SmartLearning;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.SmartLearning
{
    /// <summary>
    /// The smart-learning dashboard (the landing for members with smart learning, and the account
    /// menu's item): the day, the study plan's track (its title, dates and day, its completion
    /// against the expected and its mastery, its state, View calendar and Learning goals), the time
    /// left, the mode chosen in its segments, and the chosen mode's activity panels, each with its
    /// counts and its View and Take buttons; the Genetic mode shows the day's sessions (time spent
    /// of the target, the learning goals' prompt, the daily goal and the start of a session).
    /// </summary>
    [NavigatableFragment(typeof(UserDashboardViewModel))]
    public class UserDashboardFragment : BaseViewModelFragment2<UserDashboardViewModel>, INavigationItemHost
    {
        /// <summary>
        /// The view fields are created in OnCreateView and are only meaningful between it and
        /// OnDestroyView.
        /// </summary>
        private TextView date;
        private SegmentedControl modes;
        private LinearLayout panels;
        private LinearLayout plan;
        private TextView timeLeft;
        /// <summary>
        /// The plan, sessions widget and panels this fragment is subscribed to; each Watch method
        /// unsubscribes from the old object before storing and subscribing to the new one, so there
        /// is never more than one subscription per object.
        /// </summary>
        private UserDashboardViewModel.PlanTrack shownPlan;
        private SessionsWidget shownSessions;
        private readonly List<Core.Presentation.SmartLearning.Activities> shownPanels = new List<Core.Presentation.SmartLearning.Activities>();

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        /// <summary>
        /// Stacks the rows vertically; the panel area sits in a scroll view with zero height and
        /// weight 1, so it takes whatever height the fixed rows above leave.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            date = new TextView(Context);
            root.AddView(date);
            plan = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            root.AddView(plan);
            timeLeft = new TextView(Context);
            root.AddView(timeLeft);
            modes = new SegmentedControl(Context);
            root.AddView(modes, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            panels = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            var scroll = new ScrollView(Context);
            scroll.AddView(panels);
            root.AddView(scroll, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));
            return root.MakeRelative();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Each handler goes through Activity, which is null once the fragment is detached, so
            // a late notification does nothing instead of touching views. Several sources share
            // Update because all of them change what the mode area shows. The timer only changes
            // the time-left text, so that text is set directly rather than rerunning Update on
            // every tick.
            Bindings.Add(
                this.SetBinding(() => ViewModel.Load.State)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(() => View.ShowStateOf(ViewModel.Load))),
                this.SetBinding(() => ViewModel.IsLoaded)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(Update)),
                this.SetBinding(() => ViewModel.Busy)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(Update)),
                this.SetBinding(() => ViewModel.SelectedModeIndex)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(Update)),
                this.SetBinding(() => ViewModel.Sessions)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(Update)),
                this.SetBinding(() => ViewModel.PlanInfo)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(ShowPlan)),
                this.SetBinding(() => ViewModel.Timer.Value)
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(() => timeLeft.Text = GetString(Resource.String.user_dashboard_time_left, ViewModel.Timer.Value))));

            // Removed again in OnDestroyView, and Update unhooks it for as long as it sets the
            // selection itself.
            modes.CheckedChange += Modes_CheckedChange;
        }

        public override void OnDestroyView()
        {
            modes.CheckedChange -= Modes_CheckedChange;
            // Passing null and no panels unsubscribes from everything still watched, so the
            // model's objects keep no handlers pointing at this destroyed view.
            WatchPlan(null);
            WatchSessions(null);
            WatchPanels();
            base.OnDestroyView();
        }

        /// <summary>
        /// The study plan's track, shown again as it is updated; none shows nothing.
        /// </summary>
        private void ShowPlan()
        {
            // Resubscribes first, so Updated events come from the track now shown and not a
            // previous one; a null track only unsubscribes.
            WatchPlan(ViewModel.PlanInfo);
            // The track's views are rebuilt in full on every call rather than updated in place.
            plan.RemoveAllViews();
            var track = ViewModel.PlanInfo;
            if (track == null)
            {
                return;
            }

            plan.AddView(new TextView(Context) { Text = track.Title });
            // Fills the dates text with the start, the end, and the timeline's day and total, such
            // as day 12 of 90.
            plan.AddView(new TextView(Context) { Text = GetString(Resource.String.user_dashboard_plan_dates, track.StartDate, track.EndDate, track.Timeline.Day, track.Timeline.Total) });
            plan.AddView(new TextView(Context) { Text = GetString(Resource.String.user_dashboard_plan_progress, track.Completion, track.ExpectedCompletion, track.Mastery) });
            plan.AddView(new TextView(Context) { Text = track.StateDescription });
            var calendar = new Button(Context) { Text = GetString(Resource.String.user_dashboard_view_calendar) };
            // The handlers capture this track, so the buttons act on it until the next ShowPlan
            // replaces them.
            calendar.Click += (_, _) => track.ViewCalendar.Execute(null);
            plan.AddView(calendar);
            var goals = new Button(Context) { Text = GetString(Resource.String.user_dashboard_learning_goals) };
            goals.Click += (_, _) => track.ShowLearningGoals.Execute(null);
            plan.AddView(goals);
        }

        private void WatchPlan(UserDashboardViewModel.PlanTrack track)
        {
            if (shownPlan != null)
                shownPlan.Updated -= Plan_Updated;
            shownPlan = track;
            if (shownPlan != null)
                shownPlan.Updated += Plan_Updated;
        }

        /// <summary>
        /// Updated may arrive off the UI thread, hence the marshalling; ShowPlan then rewatches the
        /// same track, which still leaves a single subscription.
        /// </summary>
        private void Plan_Updated(object sender, System.EventArgs e) => Activity?.RunOnUiThread(ShowPlan);

        /// <summary>
        /// The sessions' panel follows their target, time spent and percent (a daily goal saved).
        /// </summary>
        private void WatchSessions(SessionsWidget sessions)
        {
            if (shownSessions != null)
                shownSessions.PropertyChanged -= Sessions_PropertyChanged;
            shownSessions = sessions;
            if (shownSessions != null)
                shownSessions.PropertyChanged += Sessions_PropertyChanged;
        }

        private void Sessions_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these three properties feed the session text, so other widget changes do not
            // trigger a full rebuild.
            if (e.PropertyName is nameof(SessionsWidget.TargetTime) or nameof(SessionsWidget.TimeSpent) or nameof(SessionsWidget.PercentComplete))
                Activity?.RunOnUiThread(Update);
        }

        /// <summary>
        /// The panels shown follow their counts read again (the dashboard refreshed on coming back
        /// from a test or a deck).
        /// </summary>
        private void WatchPanels(params Core.Presentation.SmartLearning.Activities[] activities)
        {
            // Unsubscribing every old panel before clearing is what lets a call with no arguments
            // release them all.
            foreach (var panel in shownPanels)
                panel.PropertyChanged -= Panel_PropertyChanged;
            shownPanels.Clear();
            // Null entries are dropped, so a mode lacking one of its activity groups still shows
            // the rest.
            shownPanels.AddRange(activities.Where(x => x != null));
            foreach (var panel in shownPanels)
                panel.PropertyChanged += Panel_PropertyChanged;
        }

        private void Panel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // UpdatedAt is the single property that redraws, taken as the sign that a panel's
            // counts were read again.
            if (e.PropertyName == nameof(Core.Presentation.SmartLearning.Activities.UpdatedAt))
                Activity?.RunOnUiThread(Update);
        }

        private void Modes_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            // An index below zero means no segment is checked and is never written to the view
            // model.
            if (modes.SelectedIndex >= 0)
            {
                ViewModel.SelectedModeIndex = modes.SelectedIndex;
            }
        }

        private void Update()
        {
            date.Text = ViewModel.Date;
            // The handler is unhooked while the segments and selection are set from the model, so
            // this change is not written back as though the user had picked it.
            modes.CheckedChange -= Modes_CheckedChange;
            modes.SetSegments(System.Array.ConvertAll(ViewModel.Modes, x => x.ToString()));
            modes.SelectedIndex = ViewModel.SelectedModeIndex;
            modes.CheckedChange += Modes_CheckedChange;

            // Panels are cleared and their subscriptions dropped before the load check, so an
            // unloaded model leaves an empty area with no panel watched.
            panels.RemoveAllViews();
            // The sessions widget is watched even before loading, so its target, time or percent
            // changing later still redraws.
            WatchSessions(ViewModel.Sessions);
            WatchPanels();
            if (!ViewModel.IsLoaded)
            {
                return;
            }

            // Each mode fills the area differently; a mode matching none of the cases leaves it
            // empty.
            switch (ViewModel.GetSelectedMode())
            {
                case UserDashboardViewModel.ActivityMode.Normal:
                    // Normal mode shows four panels in this order, Combined two, and Genetic a
                    // heading followed by the sessions.
                    AddPanels(ViewModel.CardsLearning, ViewModel.CardsReinforcement, ViewModel.Learning, ViewModel.Reinforcement);
                    break;
                case UserDashboardViewModel.ActivityMode.Combined:
                    AddPanels(ViewModel.Cards, ViewModel.Questions);
                    break;
                case UserDashboardViewModel.ActivityMode.Genetic:
                    panels.AddView(new TextView(Context) { Text = GetString(Resource.String.user_dashboard_sessions) });
                    AddSessions(ViewModel.Sessions);
                    break;
            }
        }

        /// <summary>
        /// Without a widget only the heading added by Update remains.
        /// </summary>
        private void AddSessions(SessionsWidget sessions)
        {
            if (sessions == null)
            {
                return;
            }

            panels.AddView(new TextView(Context) { Text = GetString(Resource.String.user_dashboard_session_time, sessions.TimeSpentFormatted, sessions.TargetTimeFormatted, sessions.PercentComplete) });
            // The goals message and its Change goals button appear only when the widget reports
            // that the learning goals need updating.
            if (sessions.LearningGoalsUpdateNeeded)
            {
                panels.AddView(new TextView(Context) { Text = sessions.LearningGoalsUpdateMessage });
                var goals = new Button(Context) { Text = GetString(Resource.String.user_dashboard_change_goals) };
                goals.Click += (_, _) => sessions.ChangeGoalsCommand.Execute(null);
                panels.AddView(goals);
            }

            var configure = new Button(Context) { Text = GetString(Resource.String.user_dashboard_daily_goal) };
            configure.Click += (_, _) => sessions.ConfigureCommand.Execute(null);
            panels.AddView(configure);
            // Start is disabled while the widget is loading.
            var start = new Button(Context) { Text = GetString(Resource.String.user_dashboard_start_session), Enabled = !sessions.Loading };
            start.Click += (_, _) => sessions.StartSessionCommand.Execute(null);
            panels.AddView(start);
        }

        private void AddPanels(params Core.Presentation.SmartLearning.Activities[] activities)
        {
            // Replaces the empty watch list that Update set, so an UpdatedAt change on any shown
            // panel redraws the area.
            WatchPanels(activities);
            foreach (var panel in activities)
            {
                if (panel == null)
                {
                    continue;
                }

                var row = new LinearLayout(Context) { Orientation = Orientation.Vertical };
                row.AddView(new TextView(Context) { Text = panel.Title });
                // Fills the counts text with the done count, the total and the due count of the
                // panel.
                row.AddView(new TextView(Context) { Text = GetString(Resource.String.user_dashboard_counts, panel.DoneCount, panel.Count, panel.DueCount) });
                // View is disabled when the panel has no command, and the click still checks for
                // null.
                var view = new Button(Context) { Text = GetString(Resource.String.user_dashboard_view), Enabled = panel.ViewActivities != null };
                view.Click += (_, _) => panel.ViewActivities?.Execute(null);
                row.AddView(view);
                // Take is disabled while the view model is busy or when the panel has no
                // scheduled-items command.
                var take = new Button(Context) { Text = GetString(Resource.String.user_dashboard_take), Enabled = !ViewModel.Busy && panel.TakeScheduledItems != null };
                take.Click += (_, _) => panel.TakeScheduledItems?.ExecuteIfNotRunning();
                row.AddView(take);
                panels.AddView(row);
            }
        }
    }
}
