/*
 * Settable visibility flag, plus an observable of visibility changes.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public interface IVisibility
{
    IObservable<bool> VisibilityChanged { get; }

    bool IsVisible { get; set; }
}
