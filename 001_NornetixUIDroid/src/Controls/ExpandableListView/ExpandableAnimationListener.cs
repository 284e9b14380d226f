/*
 * Adapts Android's animation listener interface to a single C# callback that runs when the
 * animation ends. Start and repeat notifications are ignored.
 */
using System;
using Android.Views;
using Android.Views.Animations;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Controls.ExpandableListView
{
    public class ExpandableAnimationListener : Object, Animation.IAnimationListener
    {
        private Action animationEnd;

        public ExpandableAnimationListener(Action animationEnd)
        {
            this.animationEnd = animationEnd;
        }

        public void OnAnimationEnd(Animation animation)
        {
            // Runs on every end notification, so an animation that is started again fires the
            // callback again.
            animationEnd();
        }

        public void OnAnimationRepeat(Animation animation)
        {
        }

        public void OnAnimationStart(Animation animation)
        {
        }
    }
}
