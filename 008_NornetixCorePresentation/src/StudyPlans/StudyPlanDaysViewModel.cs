/*
 * Day-by-day pager over a study plan. Initialize stores the plan link and the start day. Load
 * fetches the plan info and sets DaysCount and then DayIndex. Views move with PrevDay and NextDay
 * and build each page through GetDay or GetDayParams. The initial flag makes sure the requested
 * Reading option is applied only to the start day, and only until the user moves to another day.
 * DayScreenTracker watches DayIndex and sends a screen hit each time the shown day changes.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.StudyPlans;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.StudyPlans
{
    public class StudyPlanDaysViewModel : ViewModel, IHasInitializer<StudyPlanDaysViewModel.Params>, ITitleProvider, IScreen, ICompositeTrackable
    {
        private readonly IApiService api;

        /// <summary>
        /// Plan link, start day, reading flag, pass group and custom flag are all set by
        /// Initialize, which must run before Load or Title is used.
        /// </summary>
        private ObjectLink link;
        private int startDayIndex;
        private bool startDayOpenReading;
        private bool _isCustomStudyPlan = false;
        private int _passGroupId = 0;

        /// <summary>
        /// Null until Load completes; OnStart and GetDayParams both check it.
        /// </summary>
        private UserStudyPlanInfo plan;

        private int daysCount = 0;
        private int dayIndex = -1;

        /// <summary>
        /// True from load until DayIndex first moves to a day other than startDayIndex; once
        /// cleared, nothing but another load sets it again.
        /// </summary>
        private bool initial = false;

        public StudyPlanDaysViewModel(IApiService api)
        {
            this.api = api;
            Load = new AsyncOperation(async ct =>
            {
                var plan = await api.StudyPlans.GetInfo(Tenant.Current.Id, link.Id, ct);
                this.plan = plan;
                initial = true;
                // DaysCount has to be set before DayIndex, because the DayIndex setter checks
                // against it; in the other order the start day would fall back to -1.
                DaysCount = this.plan.Duration;
                DayIndex = startDayIndex;
            });
        }

        public void Initialize(Params parameters)
        {
            link = parameters.Plan;

            startDayIndex = parameters.DayIndex;
            startDayOpenReading = parameters.Reading;
            _isCustomStudyPlan = parameters.IsCustomStudyPlan;
            _passGroupId = parameters.PassGroupId;
        }

        public void Initialize(object parameters)
        {
            // Any object that is not a Params throws InvalidCastException here.
            Initialize((StudyPlanDaysViewModel.Params)parameters);
        }

        public string Title 
        {
            get { return link.Title; }
        }

        public IAsyncOperation Load { get; }

        public int DaysCount
        {
            get { return daysCount; }
            private set
            {
                SetAndRaiseIfChanged(ref daysCount, value);
            }
        }

        /// <summary>
        /// Clamps the incoming value. With no days the index is -1. An out-of-range value becomes
        /// day 0, so with 5 days both 7 and -2 become 0. If a start day of 7 is clamped to 0, that
        /// index differs from startDayIndex, so initial is cleared and Reading is never applied.
        /// </summary>
        public int DayIndex
        {
            get { return dayIndex; }
            set
            {
                var index = value;

                if (DaysCount == 0)
                {
                    index = -1;
                }
                else if (index < 0 || index >= DaysCount)
                {
                    index = 0;
                }

                if (index != startDayIndex)
                {
                    initial = false;
                }

                SetAndRaiseIfChanged(ref dayIndex, index);
            }
        }

        /// <summary>
        /// True only while SetDayIndex assigns DayIndex, so change handlers raised during that
        /// assignment can tell a step from a direct set.
        /// </summary>
        public bool DayIndexChangeAnimateHint { get; private set; }

        /// <summary>
        /// Does nothing at the first day; NextDay likewise stops at the last day.
        /// </summary>
        public void PrevDay()
        {
            var prev = DayIndex - 1;
           
            if (prev >= 0)
            {
                SetDayIndex(prev);
            }
        }

        public void NextDay()
        {
            var next = DayIndex + 1;
           
            if (next < DaysCount)
            {
                SetDayIndex(next);
            }
        }

        protected override void OnStart()
        {
            if (plan is null)
            {
                Load.ExecuteIfNotRunning(false);
            }
        }

        public StudyPlanDayViewModel GetDay(int index) => ViewModelFactory.Instance.Create<StudyPlanDayViewModel>(GetDayParams(index));
        /// <summary>
        /// Throws if called before the plan has loaded. The view model uses a 0-based index but
        /// passes a 1-based day number, so index 0 becomes day 1.
        /// </summary>
        public StudyPlanDayViewModel.Params GetDayParams(int index)
        {
            if (plan is null)
            {
                throw new Exception();
            }

            var @params = new StudyPlanDayViewModel.Params(plan, index + 1, _passGroupId, _isCustomStudyPlan);
            if (index == startDayIndex && initial)
            {
                @params.Reading = startDayOpenReading;
            }

            return @params;
        }

        private void SetDayIndex(int index)
        {
            DayIndexChangeAnimateHint = true;
            DayIndex = index;
            DayIndexChangeAnimateHint = false;
        }

        public static Params Parameters(ObjectLink plan, int dayIndex, int passGroupId = 0, bool isCustomStudyPlan = false)
        {
            return new Params
            {
                Plan = plan,
                DayIndex = dayIndex,
                IsCustomStudyPlan = isCustomStudyPlan,
                PassGroupId = passGroupId
            };
        }

        public IScreenTracker CreateTracker(ITracker tracker)
        {
            return new DayScreenTracker(this, tracker);
        }

        public class Params
        {
            public ObjectLink Plan { get; set; }
            public int DayIndex { get; set; }
            public bool Reading { get; set; }
            public int PassGroupId { get; set; }
            public bool IsCustomStudyPlan { get; set;  }
        }

        public class DayScreenTracker : IScreenTracker
        {
            private readonly IDisposable tracking;

            public DayScreenTracker(StudyPlanDaysViewModel parent, ITracker tracker)
            {
                // The subscription sends a StudyPlanDay screen hit for the first valid day and for
                // each later distinct day; Track adds nothing.
                tracking = CreateDayIndexObservable(parent).Subscribe(_ => tracker.TrackScreen(new Screen { Name = Infrastructure.Resources.Analytics.StudyPlanDay }));
            }

            public void Track()
            {
                
            }

            /// <summary>
            /// Disposing removes the PropertyChanged handler attached by FromEventPattern.
            /// </summary>
            public void Dispose()
            {
                tracking.Dispose();
            }

            /// <summary>
            /// Starts with the current index and then re-reads DayIndex on every property change,
            /// whatever property changed. It drops -1 (no days) and collapses repeats, so only real
            /// day changes get through.
            /// </summary>
            private static IObservable<int> CreateDayIndexObservable(StudyPlanDaysViewModel parent)
            {
                return Observable
                    .Return(parent.DayIndex)
                    .Concat(Observable
                        .FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(h => parent.PropertyChanged += h, h => parent.PropertyChanged -= h)
                        .Select(_ => parent.DayIndex))
                    .Where(index => index >= 0)
                    .DistinctUntilChanged();
            }
        }
    }
}
