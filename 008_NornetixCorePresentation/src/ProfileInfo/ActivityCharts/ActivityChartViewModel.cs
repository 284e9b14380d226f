/*
 * Drives a user's activity chart. A ChartReference, built from the activity type and user id,
 * holds the dimension, time period and width, and its ActivityChartUri stream is replayed to views
 * through Chart. Choices from the Dimensions and Periods pickers are written into that reference.
 * The period is also copied into a UserRankInfo, which feeds the previous-period and total
 * statistics view models. Rank data is fetched when the view model starts and again on each period
 * change while it is active.
 */
using System;
using System.Linq;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Http.Resources;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts.ActivityStatistics;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.ProfileInfo.ActivityCharts
{
    public class ActivityChartViewModel: ReactiveViewModel, IStatisticsChartViewModel, IDimentionsWithPeriodsViewModel
    {
        /// <summary>
        /// With a buffer size of 1, a late subscriber to Chart gets only the latest chart URI, not
        /// every earlier one.
        /// </summary>
        private readonly System.Reactive.Subjects.ReplaySubject<string> chart = new(bufferSize: 1);
        private readonly ChartReference chartReference;
        private readonly UserRankInfo userRankInfo;

        public ActivityChartViewModel(int userId, ActivityType activityType,
            System.Reactive.Disposables.CompositeDisposable parentScope, IActivityStatisticsResource api, IMainThread mainThread, BusinessLogic.ITenantProvider tenant)
        {
            chartReference = new ChartReference(
                new ChartNameFromActivityType(activityType),
                userId,
                predefinedArguments: Array.Empty<NamedArgument>());

            // Both statistics view models below get this one instance, so they share its current
            // period and fetches.
            userRankInfo = new UserRankInfo(userId, activityType, api, tenant);

            PreviousPeriodStatistics = new PreviousPeriodActivityStatisticsViewModel(userRankInfo, parentScope, mainThread);
            TotalStatistics = new TotalActivityStatisticsViewModel(userRankInfo, parentScope, mainThread);
            
            // Both buttons get the same chart reference that the pickers write into.
            Previous = new PreviousPeriodButtonViewModel(chartReference, parentScope);
            Next = new NextPeriodButtonViewModel(chartReference, parentScope);
           
            // Forwards every URI the reference produces into the replay subject for as long as
            // parentScope lives.
            chartReference.ActivityChartUri.AssignTo(chart).InScopeOf(parentScope);

            // The initial selection is the Units entry; First throws if this activity type's
            // dimension list has no Units item.
            Dimensions = new SelectFieldViewModel<Localizable<Dimension>>(
                ds => ds.Items.First(x => x.Value == Dimension.Units))
            { DataSource = new Dimensions(activityType) };
            
            Dimensions.Value
                .Subscribe(v =>
                {
                    chartReference.Dimension = v.Value;
                })
                .InScopeOf(parentScope);

            // Periods is set by its property initializer before the constructor body runs, so it
            // is already non-null here.
            Periods.Value
                .Subscribe(v =>
                {
                    chartReference.TimePeriod = v.Value;
                })
                .InScopeOf(parentScope);
            // Kept apart from the reference update so the rank statistics follow the period too.
            // While inactive, the fetch is skipped because the Started subscription fetches with
            // the current period once the view model starts.
            Periods.Value
                .Subscribe(v =>
                {
                    userRankInfo.CurrentTimePeriod = v.Value;

                    if (IsActive)
                    {
                        userRankInfo.Fetch();                    
                    }
                })
                .InScopeOf(parentScope);
            // This subscription lives in the view model's own Subscriptions, not in parentScope
            // like the others.
            Started.Subscribe(_ =>
                {
                    userRankInfo.Fetch();
                })
                .InScopeOf(Subscriptions);
        }
        
        public IActivityStatisticsRecordViewModel PreviousPeriodStatistics { get; }
        
        public IActivityStatisticsRecordViewModel TotalStatistics { get; }
        
        public SelectFieldViewModel<Localizable<Dimension>> Dimensions { get; set; }

        /// <summary>
        /// Defaults to the AllTime entry; First throws if TimePeriods has no such item.
        /// </summary>
        public SelectFieldViewModel<Localizable<TimePeriod>> Periods { get; set; } = 
            new (ds => ds.Items.First(x => x.Value == TimePeriod.AllTime))
            {
                DataSource = new TimePeriods()
            };
        
        /// <summary>
        /// Exposed as a subject, so callers can push values into it as well as read them.
        /// </summary>
        public System.Reactive.Subjects.ISubject<string> Chart => chart;

        public ITextButtonViewModelV2 Previous { get; }

        public ITextButtonViewModelV2 Next { get; }

        /// <summary>
        /// Write-only. Zero or negative widths are dropped, so the reference keeps its last
        /// positive width.
        /// </summary>
        public int Width
        {
            set
            {
                if (value > 0)
                {
                    chartReference.Width = value;
                }
            }
        }
    }
}
