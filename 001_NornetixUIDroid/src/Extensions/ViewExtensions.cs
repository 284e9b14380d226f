using System.Collections.Generic;
using Android.Views;

namespace Nornetix.UI.Droid.Extensions
{
    public static class ViewExtensions
    {
        /// <summary>
        /// The group's direct children, in order.
        /// </summary>
        public static IEnumerable<View> Children(this ViewGroup group)
        {
            for (var i = 0; i < group.ChildCount; i++)
                yield return group.GetChildAt(i);
        }

        /// <summary>
        /// Turns an expander arrow: upside down when expanded, upright when collapsed.
        /// </summary>
        public static void ExpandRotate(this View view, bool expanded, bool animated = false)
        {
            var rotation = expanded ? 180f : 0f;
            if (animated)
                view.Animate().Rotation(rotation).SetDuration(200).Start();
            else
                view.Rotation = rotation;
        }
    }
}
