/*
 * Supplies the list of operation stages for a case being posted. Preoperative comes first, then an
 * intraoperative and a postoperative entry for each procedure. Items is rebuilt from the
 * procedures each time patient info emits. The subscription is held until Dispose.
 */
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class OperationsDataSource : IDataSource<OperationType>, IDisposable
{
    public OperationType Undefined { get; } = OperationType.Undefined;
    public OperationType[] Items { get; private set; } = Array.Empty<OperationType>();

    private readonly CompositeDisposable subscriptions = new ();
    
    public OperationsDataSource(IPostingCase postingCase)
    {
        // Before any patient info arrives, the list holds only Preoperative.
        Items = GetOperations(new List<Nornetix.Core.Data.Cases.PostNewCase.CaseProcedure>()).ToArray();

        postingCase.PatientInfo.Value.Subscribe(patientInfo =>
        {
            // Replaces the whole array; ToArray runs the lazy iterator once.
            Items = GetOperations(patientInfo.Procedures).ToArray();
        }).InScopeOf(subscriptions);
    }

    private IEnumerable<OperationType> GetOperations(IEnumerable<Nornetix.Core.Data.Cases.PostNewCase.CaseProcedure> procedures)
    {
        yield return OperationType.Preoperative;

        // The number is the Indexed position plus 1; for example, two procedures give
        // Preoperative, Intra(p1, 1), Post(p1, 1), Intra(p2, 2), Post(p2, 2).
        foreach (var (procedure, index) in procedures.Indexed())
        {
            yield return OperationType.Intra(procedure, index + 1);
            yield return OperationType.Post(procedure, index + 1);
        }
    }

    public void Dispose()
    {
        subscriptions.Dispose();
    }
}
