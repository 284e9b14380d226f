/*
 * Screen view model for one study plan. `Initialize` must run first, because it supplies the plan
 * link, display mode, pass-group id and custom flag that `Load` uses to fetch the plan. Once
 * loaded, the plan is kept. Each later `OnStart` only refreshes progress and today's date, and
 * `ViewDay` pushes the day screen with the same link and flags.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.StudyPlans;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.StudyPlans
{
    public class StudyPlanViewModel : ViewModel, IHasInitializer<StudyPlanViewModel.Params>, IHasInitializer, ITitleProvider, IScreen, ITrackable
    {
        private readonly IApiService api;
        private readonly INavigationService navigation;
        private ObjectLink link;
        private bool _isCustomStudyPlan;
        private int _passGroupId;

        public StudyPlanViewModel(IApiService api, INavigationService navigation)
        {
            this.api = api;
            this.navigation = navigation;

            // Exits early once a plan exists, so repeated runs do not fetch again. It reads
            // `link.Id`, so `Initialize` must have run before it.
            Load = new AsyncOperation(async ct =>
            {
                if (Plan != null)
                {
                    return;
                }

                var data = await api.StudyPlans.Get(Tenant.Current.Id, link.Id, _passGroupId, _isCustomStudyPlan, ct);
                // Storing the fetched title on the shared link makes `Title` show it instead of
                // the id-based fallback.
                link.Title = data.Title;
                Plan = new StudyPlan(data, api,Tenant.Current.Id, link.Id,_isCustomStudyPlan);
                // Progress is fetched right after the plan is built, so day progress can fill in
                // without waiting for the next start.
                Plan.RefreshProgress();

                // `IsLoaded` and `Title` are computed, so their change notifications must be
                // raised by hand alongside `Plan`.
                OnPropertyChanged(nameof(Plan));
                OnPropertyChanged(nameof(IsLoaded));
                OnPropertyChanged(nameof(Title));
            });
            // The zero-based day index comes from the command parameter; the plan link and flags
            // come from this view model.
            ViewDay = new RelayCommand<int>(dayIndex =>
            {
                navigation.Push<StudyPlanDaysViewModel>(
                    StudyPlanDaysViewModel.Parameters(link, dayIndex, _passGroupId, _isCustomStudyPlan));
            });
        }

        public void Initialize(Params parameters)
        {
            link = parameters.Plan;
            Mode = parameters.Mode;
            _isCustomStudyPlan = parameters.IsCustomStudyPlan;
            _passGroupId = parameters.PassGroupId;
        }

        /// <summary>
        /// Untyped entry point. An argument that is not a `Params` throws `InvalidCastException` at
        /// the cast.
        /// </summary>
        public void Initialize(object parameters)
        {
            Initialize((Params) parameters);
        }

        public DisplayMode Mode { get; private set; }

        public IAsyncOperation Load { get; }

        public bool IsLoaded => Plan != null;

        public DateTime Today { get; private set; } = DateTime.Today;

        /// <summary>
        /// With an untitled link whose id is 42, this yields "Study Plan (42)".
        /// </summary>
        public string? Title => string.IsNullOrEmpty(link.Title) ? $"Study Plan ({link.Id})" : link.Title;

        public StudyPlan Plan { get; private set; }


        public ICommand ViewDay { get; }

        protected override void OnStart()
        {
            // Today's date is re-read on every start, so it moves forward when the screen returns
            // after midnight.
            Today = DateTime.Today;

            // An unloaded screen loads the plan, and that load also starts a progress refresh. A
            // loaded one only refreshes progress.
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning(false);
            }
            else
            {
                Plan.RefreshProgress();
            }
        }

        /// <summary>
        /// By default the pass-group id is 0 and the plan is not treated as custom.
        /// </summary>
        public static Params Parameters(
            ObjectLink plan,
            DisplayMode mode,
            int passGroupId = 0,
            bool isCustomStudyPlan = false) =>
            new Params { Plan = plan, Mode = mode, IsCustomStudyPlan = isCustomStudyPlan, PassGroupId = passGroupId };

        /// <summary>
        /// Calendar mode reports the calendar screen name. Every other mode reports the days-list
        /// name.
        /// </summary>
        public Screen GetScreenInfo() => new Screen { Name = Mode == DisplayMode.Calendar ? AnalyticsResources.StudyPlanCalendar : AnalyticsResources.StudyPlanDaysList};

        public class Params
        {
            public ObjectLink Plan { get; set; }

            public DisplayMode Mode { get; set; }
            
            public bool IsCustomStudyPlan { get; set; }
            
            public int PassGroupId { get; set; }
        }
    }
}
