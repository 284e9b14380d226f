using System;
using Android.Views;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.UI.Droid.Controls.ProgressIndicator;

namespace Nornetix.UI.Droid.Extensions
{
    /// <summary>
    /// A progress indicator of a row: its visibility follows the value (no value or 0 gives
    /// visibleIfNullEmptyOrZero; no value with goneOnNull hides it), and a circle indicator shows the
    /// value, changed by transform when one is given.
    /// </summary>
    public static class ProgressPercentExtensions
    {
        public static void SetProgressPercent(this View view, int? progress, ProgressType type = ProgressType.Articles,
            Func<int, int> transform = null, ViewStates visibleIfNullEmptyOrZero = ViewStates.Visible, bool goneOnNull = false)
        {
            if (progress == null && goneOnNull)
            {
                view.Visibility = ViewStates.Gone;
                return;
            }

            var value = progress.GetValueOrDefault();
            view.Visibility = value == 0 ? visibleIfNullEmptyOrZero : ViewStates.Visible;
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }

            if (view is ExtendedCircleProgressIndicator indicator)
            {
                indicator.SetProgress(transform?.Invoke(value) ?? value, type);
            }
        }
    }
}
