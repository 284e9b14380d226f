/*
 * Shows a stopwatch's elapsed time in one text label inside a linear layout, kept current by a
 * subscription to the stopwatch's Duration stream; the caller owns the returned subscription and
 * must dispose it to stop the updates.
 */
using System;
using System.Reactive.Linq;
using Android.Content;
using Android.Util;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.SmartLearning;

namespace Nornetix.UI.Droid.Features.SmartLearning
{
    /// <summary>
    /// Shows the running time of a stopwatch.
    /// </summary>
    public class StopWatchView : LinearLayout
    {
        public StopWatchView(Context context) : this(context, null)
        {
        }

        public StopWatchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Label = new AppCompatTextView(context);
            AddView(Label);
        }

        public AppCompatTextView Label { get; }

        /// <summary>
        /// The label follows the stopwatch's duration until the result is disposed.
        /// </summary>
        public IDisposable Bind(StopWatch stopwatch)
        {
            // A null stopwatch yields an empty disposable, so callers can always dispose the
            // result without checking.
            if (stopwatch == null)
                return System.Reactive.Disposables.Disposable.Empty;

            // Values are moved to the main thread before the label is touched, because Android
            // views may only be changed there.
            return stopwatch.Duration
                .ObserveOnMainThread()
                .Subscribe(duration => Label.Text = Format(duration));
        }

        /// <summary>
        /// Under an hour shows minutes and seconds, so 75 seconds gives "01:15"; from one hour on
        /// the hour is added, so 1h 2m 3s gives "1:02:03".
        /// </summary>
        private static string Format(TimeSpan duration) =>
            duration.TotalHours >= 1 ? duration.ToString(@"h\:mm\:ss") : duration.ToString(@"mm\:ss");
    }
}
