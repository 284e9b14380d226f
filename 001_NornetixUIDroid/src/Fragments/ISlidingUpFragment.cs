/*
 * Declares the delegates for sliding-up panel events and slide events, plus the three panel
 * positions: expanded, collapsed and anchored.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Nornetix.UI.Droid.Fragments
{
    public delegate void SlidingUpPanelEventHandler(object sender, SlidingUpPanelEventArgs args);

    public delegate void SlidingUpPanelSlideEventHandler(object sender, SlidingUpPanelSlideEventArgs args);

    public enum SlideState
    {
        Expanded,
        Collapsed,
        Anchored
    }
}
