/*
 * Decorates a simple list so that each added item gets a subscription built by forEach, held in a
 * table keyed by that item. Removing the item resets its entry, and disposing the collection
 * disposes the whole table, ending all remaining subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class ItemWithSubscriptionCollection<T> : ISimpleList<T>.Decorator, IDisposable
{
    private readonly Func<T, IDisposable> forEach;
    private readonly SubscriptionsTable subscriptions = new();

    public ItemWithSubscriptionCollection(ISimpleList<T> origin, Func<T, IDisposable> forEach) : base(origin)
    {
        this.forEach = forEach;
    }

    public override void Add(T item)
    {
        base.Add(item);
        forEach(item).InScopeOf(subscriptions[item]!);
    }

    public override void Remove(T item)
    {
        base.Remove(item);
        subscriptions.ResetFor(item);
    }

    public void Dispose()
    {
        subscriptions.Dispose();
    }
}
