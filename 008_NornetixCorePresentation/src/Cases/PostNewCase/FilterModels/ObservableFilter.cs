/*
 * Tests an item by checking a condition against a property's current value. Tracking re-emits the
 * item itself each time the property observable emits, so the subscriber must re-run IsApplicable.
 */
using System.Reactive.Linq;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public class ObservableFilter<TProperty, TItem>(
    Func<TItem, IObservable<TProperty>> getProperty,
    Func<TItem, TProperty> getCurrentValue,
    Func<TProperty, bool> condition)
    : IObservableFilter<TItem>
{
    public bool IsApplicable(TItem item)
    {
        return condition(getCurrentValue(item));
    }

    public IObservable<TItem> TrackApplicabilityChangedFor(TItem item)
    {
        return Observable.Create<TItem>(subject =>
        {
            return getProperty(item).Subscribe(x =>
            {
                subject.OnNext(item);
            });
        });
    }
}
