/*
 * Turns a case status into a fixed English label (Draft, Submitted or Posted), chosen by a switch
 * each time ToString is called.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;

public class FormattedStatus : IString
{
    private readonly CaseStatus status;
        
    public FormattedStatus(CaseStatus status)
    {
        this.status = status;
    }
    
    public override string ToString()
    {
        return status switch
        {
            CaseStatus.Draft => "Draft",
            CaseStatus.Submitted => "Submitted",
            CaseStatus.Posted => "Posted"
        };
    }
}
