/*
 * Contract exposing an observable stream of List values that signals when the source is
 * initialized.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.CrossCutting.Data.SimpleList
{
    public interface IReactiveInitialization<T>
    {
        IObservable<List<T>> SourceInitialzed { get; }
    }
}
