/*
 * Holds a fixed array of choices together with a fallback Undefined value, and exposes a loading
 * flag as an observable.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using System;
using System.Linq;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    public class DataSource<T> : IDataSource<T>, ILoadable
    {
        private readonly BehaviorSubject<bool> isBusy = new BehaviorSubject<bool>(false);
        public DataSource(T undefined, params T[] items)
        {
            Undefined = undefined;
            Items = items;
        }

        public void Dispose()
        {
        }

        public T Undefined { get; init; }

        public T[] Items { get; set; }

        public IObservable<bool> IsBusy => isBusy;

        public bool IsLoading
        {
            get => isBusy.Value;
            // Setting IsLoading pushes the value to IsBusy subscribers.
            set => isBusy.OnNext(value);
        }
    }

    public static class DataSourceExtensions
    {
        public static T FirstOrUndefined<T>(this IDataSource<T> dataSource, Func<T, bool> predicate)
        {
            T first = dataSource.Items.FirstOrDefault(x => predicate(x));
            // Falls back only when the found value is null. For reference types, that covers both
            // no match at all and a matching item that is itself null.
            return first ?? dataSource.Undefined;
        }

        public static T FirstOrUndefined<T>(this IDataSource<T> dataSource)
        {
            T first = dataSource.Items.FirstOrDefault();
            return first ?? dataSource.Undefined;
        }
    }

}
