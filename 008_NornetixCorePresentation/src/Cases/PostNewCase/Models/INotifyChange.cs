/*
 * Streams values of T as they change.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

using System;

public interface INotifyChange<T>
{
    IObservable<T> Changed { get; }
}
