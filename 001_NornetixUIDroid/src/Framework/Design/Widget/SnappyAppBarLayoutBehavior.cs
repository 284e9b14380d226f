/*
 * Subclasses AppBarLayout.Behavior without changing it. The context-and-attributes constructor
 * lets the behavior be created when a layout names it in XML.
 */
using Android.Content;
using Android.Util;
using Google.Android.Material.AppBar;

namespace Nornetix.UI.Droid.Framework.Design.Widget
{
    public class SnappyAppBarLayoutBehavior : AppBarLayout.Behavior
    {
        public SnappyAppBarLayoutBehavior()
        {
        }

        public SnappyAppBarLayoutBehavior(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
