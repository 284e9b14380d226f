/*
 * Publishes visibility as an observable stream of booleans.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface IVisible
{
    IObservable<bool> IsVisible { get; }
}
