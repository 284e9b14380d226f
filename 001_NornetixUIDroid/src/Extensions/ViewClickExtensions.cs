using System;
using System.Reactive;
using System.Reactive.Linq;
using Android.Views;

namespace Nornetix.UI.Droid.Extensions
{
    public static class ViewClickExtensions
    {
        /// <summary>
        /// The view's clicks as a stream; the Click handler is attached while someone subscribes.
        /// </summary>
        public static IObservable<EventPattern<object>> ObserveClick(this View view)
        {
            return Observable.FromEventPattern(h => view.Click += h, h => view.Click -= h);
        }
    }
}
