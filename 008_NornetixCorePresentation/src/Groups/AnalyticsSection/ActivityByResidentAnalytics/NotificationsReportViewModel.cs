using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using Nornetix.CrossCutting.Data.Exceptions;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.ErrorHandling;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Rest.Extensions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.AccessControl;
using Nornetix.Core.BusinessLogic.BackgroundFetching;
using Nornetix.Core.BusinessLogic.Caching;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.Correlation;
using Nornetix.Core.BusinessLogic.Cost;
using Nornetix.Core.BusinessLogic.Devices;
using Nornetix.Core.BusinessLogic.Files;
using Nornetix.Core.BusinessLogic.Filtering;
using Nornetix.Core.BusinessLogic.FlashCards;
using Nornetix.Core.BusinessLogic.Images.iOS;
using Nornetix.Core.BusinessLogic.Logging;
using Nornetix.Core.BusinessLogic.Memory;
using Nornetix.Core.BusinessLogic.Notifications;
using Nornetix.Core.BusinessLogic.Overlapping;
using Nornetix.Core.BusinessLogic.QualityOfService;
using Nornetix.Core.BusinessLogic.RealApple;
using Nornetix.Core.BusinessLogic.References;
using Nornetix.Core.BusinessLogic.RevisionLog;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.BusinessLogic.Synchronization;
using Nornetix.Core.BusinessLogic.Synchronization.Upsync;
using Nornetix.Core.BusinessLogic.Tenancy;
using Nornetix.Core.BusinessLogic.Text;
using Nornetix.Core.BusinessLogic.Time;
using Nornetix.Core.BusinessLogic.Updating;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Cost;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Feedbacks;
using Nornetix.Core.Data.Filtering;
using Nornetix.Core.Data.FlashCards;
using Nornetix.Core.Data.Images;
using Nornetix.Core.Data.Information;
using Nornetix.Core.Data.Infrastructure.EF;
using Nornetix.Core.Data.InfrastructureServices;
using Nornetix.Core.Data.Messaging;
using Nornetix.Core.Data.Notifications;
using Nornetix.Core.Data.Organizations;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Data.References;
using Nornetix.Core.Data.Revision;
using Nornetix.Core.Data.Search;
using Nornetix.Core.Data.Synchronization;
using Nornetix.Core.Data.Tenancy;
using Nornetix.Core.Data.Text;
using Nornetix.Core.Data.Updating;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Addresses;
using Nornetix.Core.Infrastructure.Files;
using Nornetix.Core.Infrastructure.Files.Cleanups;
using Nornetix.Core.Infrastructure.FlashCards;
using Nornetix.Core.Infrastructure.Images;
using Nornetix.Core.Infrastructure.Images.Cleanups;
using Nornetix.Core.Infrastructure.Logging;
using Nornetix.Core.Infrastructure.RealApple;
using Nornetix.Core.Infrastructure.Text;
using Nornetix.Core.Infrastructure.WhatsNext;
using Nornetix.Core.Presentation.Authentication;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Validators;
using Nornetix.Core.Presentation.Common.Asynchronous.Wrappers;
using Nornetix.Core.Presentation.Common.Mediators.Base;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Common.Models;
using Nornetix.Core.Presentation.Common.Parameters;
using Nornetix.Core.Presentation.Common.ThreadSafety;
using Nornetix.Core.Presentation.Common.ViewModels.AsyncMethods;
using Nornetix.Core.Presentation.Common.ViewModels.AsyncMethods.WithParams;
using Nornetix.Core.Presentation.Common.ViewModels.AsyncMethods.WithParams.BackgroundWorking.Batching;
using Nornetix.Core.Presentation.Common.ViewModels.AsyncMethods.WithParams.BackgroundWorking.Throttling;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.Core.Presentation.Infrastructure.Assistances;
using Nornetix.Core.Presentation.Layers.Containers.V2;
using Nornetix.Core.Presentation.Layers.Content.LiveEvents.LiveEventPage;
using Nornetix.Core.Presentation.Layers.Messaging.MessagingDetail;
using Nornetix.Core.Presentation.Layers.ProofCurriculum;
using Nornetix.Core.Presentation.Layers.Roots.AppRoot;
using Nornetix.Core.Presentation.Layers.Toolbars;
using Nornetix.Core.Presentation.Modules.Shared.Searching.V2;
using Nornetix.Core.Presentation.Pages.Reference;
using Nornetix.Core.Presentation.Popups.Alerts.LoginFromOtherDevice;
using Nornetix.Core.Presentation.Popups.Symbols.AppendSymbol.V2;
using Nornetix.UI.iPhone.Extensions;
using Nornetix.UI.iPhone.ViewControllers.Cases.PostNewCase.SkiaInfrastructure.Assistances;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Storage;
using Microsoft.Toolkit.Mvvm.Input;
using Newtonsoft.Json;
using Color = Microsoft.Maui.Graphics.Color;
using Application = Microsoft.Maui.Controls.Application;
using View = Microsoft.Maui.Controls.View;
using FontAttributes = Microsoft.Maui.Controls.FontAttributes;
using Path = System.IO.Path;
using Label = Microsoft.Maui.Controls.Label;
using Rect = Microsoft.Maui.Graphics.Rect;
using RectF = Microsoft.Maui.Graphics.RectF;
using RowDefinition = Microsoft.Maui.Controls.RowDefinition;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics
{
    public class NotificationsReportViewModel : 
        IReportViewModel,
        IReloadable
    {
        /// <summary>
        /// Starts false so the view shows no error until a fetch has actually failed; ShowError
        /// below drives it from the fetch outcome.
        /// </summary>
        private readonly BehaviorSubject<bool> failed = new (false);
        /// <summary>
        /// Starts true so the view shows the loader from construction, before Fetch is first
        /// called, instead of an empty chart list.
        /// </summary>
        private readonly BehaviorSubject<bool> isBusy = new (true);
        private readonly FailSafeAsyncMethod fetch;

        public NotificationsReportViewModel(
            Reference<int> groupId,
            IApiService api,
            ITenantProvider tenant,
            CompositeDisposable subscriptions)
        {
            ReportType = ActivityByResidentReportType.NOTIFICATIONS;
            Periods = Array.Empty<PeriodViewModel>();
            
            // Wrapper order matters: ShowLoader and ShowError sit inside RunOnceIfSuccess, so once
            // a load succeeds later calls neither reach the server nor toggle the loader. FailSafe
            // is outermost, so a failure is reported through the failed subject rather than thrown
            // to the caller.
            fetch = IAsyncMethod
                .Create(async ct =>
                    {
                        // The false argument is passed the same way in both report view models;
                        // the tenant and group are read at call time, so a changed groupId.Value
                        // is picked up on the next real fetch.
                        var result = await api
                            .PassAnalytics
                            .GetActivityByResidentChartsForNotifications(
                                tenant.Current.Id, 
                                groupId.Value,
                                false,
                                ct);
                        
                        // Periods is replaced as a whole array only after the request succeeds, so
                        // a failed fetch keeps the previous periods. Each period becomes the first
                        // day of its month, e.g. Year 2024, Month 3 gives 1 March. A month outside
                        // 1 to 12 throws here and the fetch fails.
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
            
            // Title depends only on ReportType, so it must be set after ReportType and never
            // changes.
            Title = new ReportName(ReportType).ToString();
        }

        public string Title { get; }

        /// <summary>
        /// Fire and forget: the returned task is not awaited, and progress and errors are observed
        /// only through IsBusy and Failed.
        /// </summary>
        public void Fetch()
        {
            fetch.InvokeAsync();
        }

        /// <summary>
        /// Reload goes through the same once-if-success wrapper, so after one successful load it
        /// does not fetch again.
        /// </summary>
        public void Reload()
        {
            Fetch();
        }

        /// <summary>
        /// Empty, never null, before the first successful fetch, so a view can bind to it
        /// immediately.
        /// </summary>
        public PeriodViewModel[] Periods { get; private set; }
        
        public ActivityByResidentReportType ReportType { get; }

        public IObservable<bool> Failed => failed;
        
        public IObservable<bool> IsBusy => isBusy;

        /// <summary>
        /// One month of the notifications report with its own bar chart. The chart's subscriptions
        /// go into the shared CompositeDisposable owned by the caller.
        /// </summary>
        public class PeriodViewModel
        {
            private readonly IDateTime period;

            public PeriodViewModel(
                IDateTime period, 
                ActivityByResidentPeriodData data,
                CompositeDisposable subscriptions)
            {
                this.period = period;
                BarChart = new BarChartViewModel(BarChartViewModel.Style.OriginWithLegend, subscriptions);
                // The chart is filled once here; a new fetch builds new PeriodViewModel objects
                // rather than updating this chart.
                BarChart.Set(data.Description, data.Data);
            }

            public BarChartViewModel BarChart { get; }
            
            /// <summary>
            /// Invariant culture keeps the month label the same on every device locale, e.g. March
            /// gives "Mar" and then "MAR".
            /// </summary>
            public string Title => 
                new DateTime(period.DateTime.Year, period.DateTime.Month, 1)
                    .ToString("MMM", CultureInfo.InvariantCulture)
                    .ToUpper();
        }
    }
}
