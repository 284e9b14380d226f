using System;
using System.Reactive;
using System.Reactive.Linq;
using Android.Views;

namespace Nornetix.UI.Droid.Extensions
{
    public static class ObservableExtensions
    {
        /// <summary>
        /// One value per click of the view, while subscribed.
        /// </summary>
        public static IObservable<Unit> ObserveClick(this View view)
        {
            return Observable.FromEventPattern(h => view.Click += h, h => view.Click -= h)
                .Select(_ => Unit.Default);
        }
    }
}
