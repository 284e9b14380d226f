/*
 * Disposable source of an array of T items, plus an Undefined value.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public interface IDataSource<T> : IDisposable
{
    T Undefined { get; }
    T[] Items { get; }
}
