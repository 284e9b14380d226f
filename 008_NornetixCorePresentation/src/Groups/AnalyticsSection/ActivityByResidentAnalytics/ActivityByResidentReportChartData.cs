using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Masters;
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
using Nornetix.Core.BusinessLogic.References;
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
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.Core.Presentation.Infrastructure.Assistances;
using Nornetix.Core.Presentation.Layers.Containers.V2;
using Nornetix.Core.Presentation.Layers.Content.LiveEvents.LiveEventPage;
using Nornetix.Core.Presentation.Layers.Messaging.MessagingDetail;
using Nornetix.Core.Presentation.Layers.Roots.AppRoot;
using Nornetix.Core.Presentation.Layers.Toolbars;
using Nornetix.Core.Presentation.Modules.Shared.Searching.V2;
using Nornetix.Core.Presentation.Pages.Reference;
using Nornetix.Core.Presentation.Popups.Alerts.LoginFromOtherDevice;
using Nornetix.Core.Presentation.Popups.Symbols.AppendSymbol.V2;
using Nornetix.UI.iPhone.ViewControllers.Cases.PostNewCase.SkiaInfrastructure.Assistances;
using Microsoft.Maui.Controls;
using Color = Microsoft.Maui.Graphics.Color;
using Label = Microsoft.Maui.Controls.Label;
using RectF = Microsoft.Maui.Graphics.RectF;
using Rect = Microsoft.Maui.Graphics.Rect;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics
{
    public class ActivityByResidentReportChartData
    {
        /// <summary>
        /// Every column becomes a table row, but only columns with a non-blank color are kept in
        /// Colors, so Colors can be shorter than the rows and indexes need not line up.
        /// </summary>
        public ActivityByResidentReportChartData(params ChartRowDescriptionData[] columns)
        {
            DataDescription = new DataTable(
                columns.Select(x => DataTableRow.From(x, false)));
            
            Colors = columns
                .Select(x => x.Color)
                .Where(x => !x.IsNullOrWhiteSpaceString())
                .ToArray();
        }
        
        public DataTable DataDescription { get; set; }

        public string [] Colors { get; set; }

        /// <summary>
        /// Id is not set by the constructor and keeps the enum default until assigned.
        /// </summary>
        public ActivityByResidentReportType Id { get; set; }
    }
}
