using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.Presentation.Evalmaster
{
    /// <summary>
    /// Sent once a monthly evaluation is created, so the resident dashboard marks its item submitted.
    /// </summary>
    public class SubmitEvaluationMessage
    {
        public string GroupId { get; set; }
        public string EvaluationId { get; set; }
        public GroupMemberBrief Recipient { get; set; }
        public EvaluationType StaffType { get; set; }
        public MonthOfYear Period { get; set; }
    }
}
