/*
 * Holds one evaluation row of the resident dashboard, which ResidentDashboardViewModel fills in.
 * State and Kind are worked out from Status and Type on every read. The internal setters raise no
 * change notice, so the owner raises a Sections change after it edits items.
 */
using Nornetix.Core.BusinessLogic.Evalmaster;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Evalmaster.Dashboard
{
    public class DashboardItem : ObservableObject
    {
        public GroupMemberBrief Recipient { get; internal set; }

        public string Month { get; internal set; }
        public string TimeFrame { get; internal set; }

        public string State => MiscEvalmasterExtensions.GetStateMessage(Status);

        public string Kind => Localizer.Localize($"EvaluationKind_{Type}");

        public string EvaluationId { get; internal set; }

        public string AverageScore { get; internal set; }

        public EvaluationStatus Status { get; internal set; }
        public EvaluationType Type { get; internal set; }

        public string UpcomingMessage { get; internal set; }
    }
}
