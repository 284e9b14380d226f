/*
 * Streams values of T as they are attached.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

using System;

public interface INotifyAttach<T>
{
    IObservable<T> Attached { get; }
}
