/*
 * Exposes an error-message subject that can both receive and publish strings.
 */
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public interface IWithError
{
    ISubject<string> Error { get; }
}
