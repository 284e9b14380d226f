/*
 * Base classes for rules and sync points, which gather their Rx subscriptions in one
 * CompositeDisposable that is disposed together on Dispose.
 */
using System;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public abstract class Rule : IDisposable
    {
        protected readonly CompositeDisposable Subscriptions = new CompositeDisposable();

        public void Dispose()
        {
            Subscriptions.Dispose();
        }
    }

    public abstract class SynchPoint : IDisposable
    {
        protected readonly CompositeDisposable Subscriptions = new CompositeDisposable();

        public void Dispose()
        {
            Subscriptions.Dispose();
        }
    }
}
