using Android.Views;
using Android.Widget;
using System;

namespace Nornetix.UI.Droid.Helpers.ViewHelpers.BottomBar
{
    /// <summary>
    /// A bottom bar button with a count label; the toolbar is refreshed through the given action.
    /// </summary>
    public class BottomBarButton
    {
        protected readonly ViewGroup button;
        protected readonly TextView countTextView;
        protected readonly Action refreshToolBarAction;

        public BottomBarButton(ViewGroup button, TextView countView, Action refreshToolBarAction)
        {
            this.button = button;
            this.countTextView = countView;
            this.refreshToolBarAction = refreshToolBarAction;
        }
    }
}
