/*
 * Pairs an observable failure flag with a Reload call for retrying.
 */
using System;
using System.Reactive.Linq;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public interface IReloadable
{
    IObservable<bool> Failed { get; }

    void Reload();
}
