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
    /// menu's item): the day, the mode chosen in its segments, and the chosen mode's activity
    /// panels, each with its counts and its View and Take buttons; the Genetic mode shows the day's
    /// sessions (time spent of the target, the learning goals' prompt, the daily goal and the
    /// start of a session).
    /// </summary>
    [NavigatableFragment(typeof(UserDashboardViewModel))]
    public class UserDashboardFragment : BaseViewModelFragment2<UserDashboardViewModel>, INavigationItemHost
    {
        private TextView date;
        private SegmentedControl modes;
        private LinearLayout panels;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            date = new TextView(Context);
            root.AddView(date);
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
                    .WhenSourceChanges(() => Activity?.RunOnUiThread(Update)));

            modes.CheckedChange += Modes_CheckedChange;
        }

        public override void OnDestroyView()
        {
            modes.CheckedChange -= Modes_CheckedChange;
            base.OnDestroyView();
        }

        private void Modes_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            if (modes.SelectedIndex >= 0)
            {
                ViewModel.SelectedModeIndex = modes.SelectedIndex;
            }
        }

        private void Update()
        {
            date.Text = ViewModel.Date;
            modes.CheckedChange -= Modes_CheckedChange;
            modes.SetSegments(System.Array.ConvertAll(ViewModel.Modes, x => x.ToString()));
            modes.SelectedIndex = ViewModel.SelectedModeIndex;
            modes.CheckedChange += Modes_CheckedChange;

            panels.RemoveAllViews();
            if (!ViewModel.IsLoaded)
            {
                return;
            }

            switch (ViewModel.GetSelectedMode())
            {
                case UserDashboardViewModel.ActivityMode.Normal:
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

        private void AddSessions(SessionsWidget sessions)
        {
            if (sessions == null)
            {
                return;
            }

            panels.AddView(new TextView(Context) { Text = GetString(Resource.String.user_dashboard_session_time, sessions.TimeSpentFormatted, sessions.TargetTimeFormatted, sessions.PercentComplete) });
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
            var start = new Button(Context) { Text = GetString(Resource.String.user_dashboard_start_session), Enabled = !sessions.Loading };
            start.Click += (_, _) => sessions.StartSessionCommand.Execute(null);
            panels.AddView(start);
        }

        private void AddPanels(params Core.Presentation.SmartLearning.Activities[] activities)
        {
            foreach (var panel in activities)
            {
                if (panel == null)
                {
                    continue;
                }

                var row = new LinearLayout(Context) { Orientation = Orientation.Vertical };
                row.AddView(new TextView(Context) { Text = panel.Title });
                row.AddView(new TextView(Context) { Text = GetString(Resource.String.user_dashboard_counts, panel.DoneCount, panel.Count, panel.DueCount) });
                var view = new Button(Context) { Text = GetString(Resource.String.user_dashboard_view), Enabled = panel.ViewActivities != null };
                view.Click += (_, _) => panel.ViewActivities?.Execute(null);
                row.AddView(view);
                var take = new Button(Context) { Text = GetString(Resource.String.user_dashboard_take), Enabled = !ViewModel.Busy && panel.TakeScheduledItems != null };
                take.Click += (_, _) => panel.TakeScheduledItems?.ExecuteIfNotRunning();
                row.AddView(take);
                panels.AddView(row);
            }
        }
    }
}
