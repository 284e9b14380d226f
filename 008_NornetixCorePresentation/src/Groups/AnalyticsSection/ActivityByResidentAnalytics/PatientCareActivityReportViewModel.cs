using System;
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
    public class PatientCareActivityReportViewModel :
        IReportViewModel,
        IReloadable
    {
        /// <summary>
        /// Starts false so no error shows until a fetch fails.
        /// </summary>
        private readonly BehaviorSubject<bool> failed = new (false);
        /// <summary>
        /// Starts true so the loader shows before the first Fetch call.
        /// </summary>
        private readonly BehaviorSubject<bool> isBusy = new (true);
        private readonly FailSafeAsyncMethod fetch;
        
        /// <summary>
        /// Initialised to an empty array so bindings never see null before data arrives; replaced
        /// as a whole only on success.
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
            ReportType = ActivityByResidentReportType.PATIENT_CARE_ACTIVITY;
            
            // Same wrapper order as the notifications report: once a load succeeds, further Fetch
            // and Reload calls do nothing, and errors surface only through the failed subject.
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

                        // Each period gets the navigation service, which it needs for its own
                        // actions, and registers its subscriptions in the caller's
                        // CompositeDisposable.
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

            // Set after ReportType because the name is derived from it.
            Title = new ReportName(ReportType).ToString();
        }
        
        public string Title { get; }

        /// <summary>
        /// Not awaited; callers watch IsBusy and Failed for the result.
        /// </summary>
        public void Fetch()
        {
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
