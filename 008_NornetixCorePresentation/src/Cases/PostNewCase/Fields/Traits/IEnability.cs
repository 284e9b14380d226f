/*
 * Enabled flag that can be set, plus an observable of its changes.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public interface IEnability
{
    IObservable<bool> EnabledChanged { get; }
    bool IsEnabled { get; set; }
}
