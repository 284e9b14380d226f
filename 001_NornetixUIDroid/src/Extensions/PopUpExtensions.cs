using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Extensions
{
    public static class PopUpExtensions
    {
        /// <summary>
        /// Shows the view in a pop-up under the anchor, sized to the view; a tap outside closes it.
        /// Without animation the pop-up appears at once.
        /// </summary>
        public static PopupWindow PopUp(this View content, View anchor, bool animated)
        {
            var popup = new PopupWindow(content, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, true)
            {
                OutsideTouchable = true
            };

            if (!animated)
            {
                popup.AnimationStyle = 0;
            }

            popup.ShowAsDropDown(anchor);
            return popup;
        }
    }
}
