/*
 * Observes ContentStates and keeps the handle from Subscribe so that Unsubscribe, or the end of
 * the stream, can dispose it.
 */
using System;

namespace Nornetix.Core.Presentation.OfflineContent;

public class StatesObserver : IObserver<ContentStates>
{
    private IDisposable unsubscriber;

    public virtual void Subscribe(IObservable<ContentStates> provider)
    {
        // A null provider leaves nothing stored and subscribes to nothing.
        if (provider != null)
            unsubscriber = provider.Subscribe(this);
    }

    public virtual void Unsubscribe()
    {
        unsubscriber.Dispose();
    }

    public void OnCompleted()
    {
        // When the stream ends, the stored handle is released.
        this.Unsubscribe();
    }

    public void OnError(Exception error)
    {
    }

    public void OnNext(ContentStates value)
    {
    }
}
