/*
 * Observable and enumerable history of values. It has a current value, start, set and reset calls,
 * and an undo with a CanUndo flag.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Skia.Timelapse
{
    public interface ITimelapse<T>: IObservable<ITimelapse<T>>, IEnumerable<T>
    {
        T Current { get; }
        void Start(T current);
        void Set(T current);
        void Reset(T current);
        void Undo();
        bool CanUndo { get; }
    }
}
