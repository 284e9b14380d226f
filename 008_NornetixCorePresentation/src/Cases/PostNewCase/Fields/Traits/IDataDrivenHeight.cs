/*
 * Height in device points, with a subject that carries height changes as integers.
 */
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public interface IDataDrivenHeight
{
    ISubject<int> Changed { get; }
    int DevicePoints { get; }
}
