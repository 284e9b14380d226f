/*
 * Helpers for showing, hiding and marking views busy. A busy view gets a progress indicator added
 * as a child. A weak table remembers which indicator belongs to which view, so SetNormal removes
 * exactly that one. Being weak, the table keeps no view alive once nothing else refers to it.
 */
using System.Runtime.CompilerServices;
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Extensions
{
    /// <summary>
    /// Visibility and busy state of views: a busy view is covered by a loading indicator until it
    /// is set back to normal.
    /// </summary>
    public static class ViewStateExtensions
    {
        private static readonly ConditionalWeakTable<View, View> BusyIndicators = new ConditionalWeakTable<View, View>();

        public static void SetVisible(this View view, bool visible, bool animated = false)
        {
            if (animated)
            {
                // Starts from the opposite alpha so the fade always runs the full range, even if
                // the view is already at its target.
                view.Alpha = visible ? 0f : 1f;
                view.Visibility = ViewStates.Visible;
                // The fade lasts 200 ms. A hidden view ends Invisible, not Gone, so its layout
                // space stays reserved.
                view.Animate().Alpha(visible ? 1f : 0f).SetDuration(200).WithEndAction(() => view.Visibility = visible ? ViewStates.Visible : ViewStates.Invisible).Start();
            }
            else
            {
                view.Visibility = visible ? ViewStates.Visible : ViewStates.Invisible;
            }
        }

        public static void SetVisibleOrGone(this View view, bool visible)
        {
            view.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        public static void SetBusy(this View view, bool busy)
        {
            if (busy)
                view.SetBusy();
            else
                view.SetNormal();
        }

        public static void SetBusy(this View view)
        {
            var indicator = new ProgressBar(view.Context) { Indeterminate = true };
            // The centring rule has effect only when the busy view is a RelativeLayout.
            var centered = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            centered.AddRule(LayoutRules.CenterInParent);
            indicator.LayoutParameters = centered;
            view.SetBusy(indicator);
        }

        /// <summary>
        /// Covers the view with the given indicator; a view already busy keeps its indicator.
        /// </summary>
        public static void SetBusy(this View view, View indicator)
        {
            // A view that is not a view group cannot hold the indicator and is left as it is. On a
            // view that is already busy, the given indicator goes unused.
            if (view is not ViewGroup group || BusyIndicators.TryGetValue(view, out _))
                return;

            group.AddView(indicator);
            BusyIndicators.Add(view, indicator);
        }

        public static void SetNormal(this View view)
        {
            if (!BusyIndicators.TryGetValue(view, out var indicator))
                return;

            // The cast holds because only view groups are ever put into the table.
            BusyIndicators.Remove(view);
            ((ViewGroup)view).RemoveView(indicator);
        }
    }
}
