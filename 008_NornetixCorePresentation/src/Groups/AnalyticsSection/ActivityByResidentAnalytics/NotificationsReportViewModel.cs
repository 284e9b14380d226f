/*
 * Loads notification activity for one group and turns it into one bar chart per month. The
 * constructor wires a single fetch operation that calls the analytics API with the current tenant
 * and the group id, then replaces Periods with one PeriodViewModel per returned period. Fetch and
 * Reload both start that same operation without awaiting it, so callers learn its outcome only
 * through IsBusy, Failed and the replaced Periods array. The subscriptions container passed in is
 * handed down to every chart the periods create.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.FlashCards;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Notifications;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Microsoft.Toolkit.Mvvm.Input;
using Newtonsoft.Json;
using Path = System.IO.Path;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics
{
    public class NotificationsReportViewModel : 
        IReportViewModel,
        IReloadable
    {
        /// <summary>
        /// Starts false and is driven by the ShowError step of the fetch chain.
        /// </summary>
        private readonly BehaviorSubject<bool> failed = new (false);
        /// <summary>
        /// Starts true, so a view sees the report as busy before the first fetch has run.
        /// </summary>
        private readonly BehaviorSubject<bool> isBusy = new (true);
        private readonly FailSafeAsyncMethod fetch;

        public NotificationsReportViewModel(
            Reference<int> groupId,
            IApiService api,
            ITenantProvider tenant,
            CompositeDisposable subscriptions)
        {
            ReportType = ActivityByResidentReportType.Notifications;
            // Stays empty until a fetch completes, so a view bound before then shows no periods.
            Periods = Array.Empty<PeriodViewModel>();
            
            // The lambda is wrapped in Log, ShowLoader, ShowError, RunOnceIfSuccess, a second Log
            // and FailSafe, in that order; the result is stored once and reused by every Fetch
            // call.
            fetch = IAsyncMethod
                .Create(async ct =>
                    {
                        var result = await api
                            .PassAnalytics
                            .GetActivityByResidentChartsForNotifications(
                                tenant.Current.Id, 
                                groupId.Value,
                                false,
                                ct);
                        
                        // Each period is keyed to the first day of its year and month, so a period
                        // of year 2024 and month 3 becomes 1 March 2024.
                        Periods = result
                            .Select(period => new PeriodViewModel(
                                new RawDateTime(new DateTime(period.Year, period.Month, 1)), 
                                period, 
                                subscriptions))
                            .ToArray();
                    })
                .Log($"Loading data for {groupId}")
                .ShowLoader(isBusy)
                .ShowError(failed)
                .RunOnceIfSuccess()
                .Log(() => $"Fetch graph data for {groupId} {ReportType}")
                .FailSafe();
            
            // The title comes from the report type, so for Notifications it reads "Notifications".
            Title = new ReportName(ReportType).ToString();
        }

        public string Title { get; }

        public void Fetch()
        {
            // The returned task is not awaited, so Fetch returns before the data arrives.
            fetch.InvokeAsync();
        }

        public void Reload()
        {
            Fetch();
        }

        public PeriodViewModel[] Periods { get; private set; }
        
        public ActivityByResidentReportType ReportType { get; }

        public IObservable<bool> Failed => failed;
        
        public IObservable<bool> IsBusy => isBusy;

        public class PeriodViewModel
        {
            private readonly IDateTime period;

            public PeriodViewModel(
                IDateTime period, 
                ActivityByResidentPeriodData data,
                CompositeDisposable subscriptions)
            {
                this.period = period;
                // Each period gets its own chart, created with the OriginWithLegend style and the
                // shared subscriptions, and filled at once from the period's description and data.
                BarChart = new BarChartViewModel(BarChartViewModel.Style.OriginWithLegend, subscriptions);
                BarChart.Set(data.Description, data.Data);
            }

            public BarChartViewModel BarChart { get; }
            
            /// <summary>
            /// Only the month is shown: the stored date is reduced to its month's first day and
            /// formatted as an invariant-culture abbreviation in upper case, so a March period
            /// reads "MAR" whatever the device language.
            /// </summary>
            public string Title => 
                new DateTime(period.DateTime.Year, period.DateTime.Month, 1)
                    .ToString("MMM", CultureInfo.InvariantCulture)
                    .ToUpper();
        }
    }
}
