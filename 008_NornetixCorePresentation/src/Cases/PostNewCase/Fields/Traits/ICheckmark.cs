/*
 * Checked state that can be set, plus an observable that reports its changes.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public interface ICheckmark
{
    IObservable<bool> CheckChanged { get; }

    bool Checked { get; set; }
}
