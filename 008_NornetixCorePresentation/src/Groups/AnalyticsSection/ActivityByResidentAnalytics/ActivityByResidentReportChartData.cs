/*
 * Holds what one activity-by-resident chart needs: a description table and a color list, both
 * derived from the same row descriptions, plus a report identifier.
 */
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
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
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics
{
    public class ActivityByResidentReportChartData
    {
        public ActivityByResidentReportChartData(params ChartRowDescriptionData[] columns)
        {
            // Each column description becomes one table row, in the order given; an empty argument
            // list yields an empty table.
            DataDescription = new DataTable(
                columns.Select(x => DataTableRow.From(x, false)));
            
            // Columns whose Color fails the IsNullOrWhiteSpaceString check are dropped, so Colors
            // can hold fewer entries than the table has rows, and indexes need not line up.
            Colors = columns
                .Select(x => x.Color)
                .Where(x => !x.IsNullOrWhiteSpaceString())
                .ToArray();
        }
        
        public DataTable DataDescription { get; set; }

        public string [] Colors { get; set; }

        /// <summary>
        /// The constructor does not set this, so it keeps the enum's default until a caller assigns
        /// it.
        /// </summary>
        public ActivityByResidentReportType Id { get; set; }
    }
}
