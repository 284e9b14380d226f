/*
 * Wraps an item of type T with a busy flag and an error message that both can be observed. Busy,
 * ShowError and Free drive the flag, and ShowError also publishes the message.
 */
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class LoadableViewModel<T> : ILoadableViewModel<T>, ILoadable
{
    private readonly BehaviorSubject<bool>   isBusy  = new(false);
    private readonly BehaviorSubject<string> isError = new(string.Empty);

    public IObservable<bool> IsBusy => isBusy;

    /// <summary>
    /// Error is returned as a subject, so callers can push messages into it as well as read them,
    /// without going through ShowError.
    /// </summary>
    public ISubject<string> Error => isError;

    public T? Item { get; set; }

    public void Busy()
    {
        isBusy.OnNext(true);
    }

    public void ShowError(string errorMessage)
    {
        // The busy flag is cleared before the message is published, so a subscriber to the error
        // already sees the loading as ended.
        isBusy.OnNext(false);

        isError.OnNext(errorMessage);
    }

    public void Free()
    {
        isBusy.OnNext(false);
    }
}
