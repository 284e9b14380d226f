/*
 * An enumerable sequence that also publishes observable streams of added and removed items, each
 * wrapped as a CollectionItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Nornetix.CrossCutting.Data.SimpleList
{
    public interface IReactiveEnumerable<T> : IEnumerable<T>
    {
        IObservable<CollectionItem<T>> ItemAdded { get; }
        IObservable<CollectionItem<T>> ItemRemoved { get; }
    }
}
