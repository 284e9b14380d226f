/*
 * Streams values of T as they are deleted.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

using System;

public interface INotifyDelete<T>
{
    IObservable<T> Deleted { get; }
}
