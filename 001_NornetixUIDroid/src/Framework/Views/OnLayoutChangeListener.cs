/*
 * Adapts .NET callbacks to a view's layout change listener. The callback is either a delegate that
 * receives the new and old bounds, or a plain Action that ignores them. A null callback does
 * nothing.
 */
using System;
using Android.Views;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Framework.Views
{
    public class OnLayoutChangeListener : Object, View.IOnLayoutChangeListener
    {
        public delegate void LayoutChangeCallback(
            View v, 
            int left, 
            int top, 
            int right, 
            int bottom, 
            int oldLeft,
            int oldTop, 
            int oldRight, 
            int oldBottom
        );

        private readonly LayoutChangeCallback onLayoutChange;

        public OnLayoutChangeListener(LayoutChangeCallback onLayoutChange)
        {
            this.onLayoutChange = onLayoutChange;
        }

        /// <summary>
        /// The Action is wrapped in a lambda that discards all nine arguments, so both constructors
        /// fill the same field and share the OnLayoutChange path.
        /// </summary>
        public OnLayoutChangeListener(Action onLayoutChange)
            : this((v, left, top, right, bottom, oldLeft, oldTop, oldRight, oldBottom) => { onLayoutChange?.Invoke(); })
        {
        }

        public void OnLayoutChange(
            View v, 
            int left, 
            int top, 
            int right, 
            int bottom,
            int oldLeft, 
            int oldTop, 
            int oldRight, 
            int oldBottom
        )
        {
            onLayoutChange?.Invoke(v, left, top, right, bottom, oldLeft, oldTop, oldRight, oldBottom);
        }
    }
}
