using System;
using Android.Views;

namespace Nornetix.UI.Droid.Fragments
{
    /// <summary>
    /// A sliding-up panel reached a position (SlideState).
    /// </summary>
    public class SlidingUpPanelEventArgs : EventArgs
    {
        public View Panel { get; set; }

        public SlideState State { get; set; }
    }

    /// <summary>
    /// A sliding-up panel moved; SlideOffset runs from 0 (collapsed) to 1 (expanded).
    /// </summary>
    public class SlidingUpPanelSlideEventArgs : EventArgs
    {
        public View Panel { get; set; }

        public float SlideOffset { get; set; }
    }
}
