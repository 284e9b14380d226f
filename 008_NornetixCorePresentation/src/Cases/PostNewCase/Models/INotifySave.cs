/*
 * Streams values of T as they are saved.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

using System;

public interface INotifySave<T>
{
    IObservable<T> Saved { get; }
}
