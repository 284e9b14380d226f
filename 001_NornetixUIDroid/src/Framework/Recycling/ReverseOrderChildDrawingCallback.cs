/*
 * Reverses the order in which RecyclerView draws its children, so earlier children are painted on
 * top of later ones.
 */
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using Object = Java.Lang.Object;
using static AndroidX.RecyclerView.Widget.RecyclerView;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    public class ReverseOrderChildDrawingCallback : Object, IChildDrawingOrderCallback
    {
        /// <summary>
        /// With childCount 3, drawing step 0 draws child 2, and step 2 draws child 0 last.
        /// </summary>
        public int OnGetChildDrawingOrder(int childCount, int i) => childCount - 1 - i;
    }
}
