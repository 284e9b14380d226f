/*
 * Loads patient care activity for one group and exposes it as one view model per returned period.
 * The constructor builds a single fetch operation that queries the analytics API with the current
 * tenant and group id, then replaces Periods with a DefaultPeriodWithFacultiesViewModel for each
 * period, passing the navigation service and subscriptions along. Fetch and Reload start that
 * operation without awaiting it, and its progress and failure are reported through IsBusy and
 * Failed.
 */
using System;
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
    public class PatientCareActivityReportViewModel :
        IReportViewModel,
        IReloadable
    {
        private readonly BehaviorSubject<bool> failed = new (false);
        private readonly BehaviorSubject<bool> isBusy = new (true);
        private readonly FailSafeAsyncMethod fetch;
        
        /// <summary>
        /// Starts as an empty array and is replaced wholesale by each successful fetch, never
        /// modified in place.
        /// </summary>
        public DefaultPeriodWithFacultiesViewModel[] Periods
        {
            get;
            private set;
        } = Array.Empty<DefaultPeriodWithFacultiesViewModel>();

        public PatientCareActivityReportViewModel(
            Reference<int> groupId,
            IApiService api,
            ITenantProvider tenant,
            CompositeDisposable subscriptions,
            INavigationService navigation)
        {
            // The type is CptCode, which ReportName turns into the title "Patient Care Activity".
            ReportType = ActivityByResidentReportType.CptCode;
            
            // The lambda is wrapped in Log, ShowLoader, ShowError, RunOnceIfSuccess, a second Log
            // and FailSafe, in that order, and the resulting method is reused by every Fetch call.
            fetch = IAsyncMethod
                .Create(async ct =>
                    {
                        var result = await api
                            .PassAnalytics
                            .GetActivityByResidentChartsForPatientCareActivity(
                                tenant.Current.Id, 
                                groupId.Value,
                                false,
                                ct);

                        // Each period's view model receives the navigation service, so actions
                        // inside a period can open other screens.
                        Periods = result
                            .Select(period => new DefaultPeriodWithFacultiesViewModel(period, navigation, subscriptions))
                            .ToArray();
                    })
                .Log($"Loading data for {groupId}")
                .ShowLoader(isBusy)
                .ShowError(failed)
                .RunOnceIfSuccess()
                .Log(() => $"Fetch graph data for {groupId} {ReportType}")
                .FailSafe();

            Title = new ReportName(ReportType).ToString();
        }
        
        public string Title { get; }

        public void Fetch()
        {
            // The task is not awaited, so callers watch IsBusy and Failed for completion instead.
            fetch.InvokeAsync();
        }

        public void Reload()
        {
            Fetch();
        }
        
        public ActivityByResidentReportType ReportType { get; }

        public IObservable<bool> Failed => failed;
        
        public IObservable<bool> IsBusy => isBusy;
    }
}
