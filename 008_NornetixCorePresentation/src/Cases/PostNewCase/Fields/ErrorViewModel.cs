/*
 * Holds one error message in a BehaviorSubject, so new subscribers immediately receive it.
 */
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <inheritdoc />
public class ErrorViewModel : IWithError
{
    /// <inheritdoc />
    public ErrorViewModel(string error)
    {
        Error = new BehaviorSubject<string>(error);
    }

    /// <inheritdoc />
    public ISubject<string> Error { get; }
}
