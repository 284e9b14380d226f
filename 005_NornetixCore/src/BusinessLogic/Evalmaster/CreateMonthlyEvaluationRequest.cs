/*
 * Holds the group, evaluation type, recipient, subject and month of one monthly evaluation
 * request, as plain settable properties.
 */
using Nornetix.Core.Data.Evalmaster;

namespace Nornetix.Core.BusinessLogic.Evalmaster;

public class CreateMonthlyEvaluationRequest
{
    public string Group { get; set; }
    public EvaluationType StaffType { get; set; }
    public string Recipient { get; set; }
    public string Subject { get; set; }
    public MonthOfYear Period { get; set; }
}
