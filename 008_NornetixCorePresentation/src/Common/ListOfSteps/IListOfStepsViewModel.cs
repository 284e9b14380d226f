/*
 * Step list view model that exposes its steps, streams the current step and sets a new one; T must
 * be a step item.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Common.ListOfSteps
{
    public interface IListOfStepsViewModel<T> where T : IStepItemViewModel
    {
        IEnumerable<T> Steps { get; }
        IObservable<T> Current { get; }
        void Set(T step);
    }
}
