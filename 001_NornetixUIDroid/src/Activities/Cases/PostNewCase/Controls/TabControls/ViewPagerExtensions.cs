/*
 * Wraps a ViewPager's PageSelected event as an observable; the handler is attached on subscription
 * and detached when that subscription is disposed.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using AndroidX.ViewPager.Widget;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    public static class ViewPagerExtensions
    {
        /// <summary>
        /// Each page the pager turns to.
        /// </summary>
        public static IObservable<EventPattern<ViewPager.PageSelectedEventArgs>> ObserveCurrentPage(this ViewPager pager) =>
            Observable.FromEventPattern<ViewPager.PageSelectedEventArgs>(h => pager.PageSelected += h, h => pager.PageSelected -= h);
    }
}
