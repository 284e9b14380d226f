/*
 * Publishes whether an item is being edited as a stream of booleans.
 */
using System;
using System.Reactive.Linq;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public interface IEditable
{
    IObservable<bool> IsEditing { get; }
}
