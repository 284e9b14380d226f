/*
 * Adapts a .NET Action to the view tree's global layout listener interface, running it on each
 * layout pass. A null action does nothing.
 */
using System;
using Android.Views;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Framework.Views
{
    public class OnGlobalLayoutListener : Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private readonly Action onLayout;

        public OnGlobalLayoutListener(Action onLayout)
        {
            this.onLayout = onLayout;
        }

        public void OnGlobalLayout()
        {
            onLayout?.Invoke();
        }
    }
}
