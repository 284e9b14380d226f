/*
 * Publishes a busy flag as an observable stream of booleans.
 */
using System;
using System.Reactive.Linq;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public interface ILoadable
{
    IObservable<bool> IsBusy { get; }
}
