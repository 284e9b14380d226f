/*
 * Filter that can also stream an item whenever its applicability changes.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public interface IObservableFilter<T> : IFilter<T>
{
    IObservable<T> TrackApplicabilityChangedFor(T item);
}
