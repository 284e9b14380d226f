/*
 * Adapts a .NET Action to the view tree's scroll changed listener interface, running it whenever
 * scrolling changes. A null action does nothing.
 */
using System;
using Android.Views;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Framework.Views
{
    public class OnScrollChangedListener : Object, ViewTreeObserver.IOnScrollChangedListener
    {
        private readonly Action onScrollChanged;

        public OnScrollChangedListener(Action onScrollChanged)
        {
            this.onScrollChanged = onScrollChanged;
        }

        public void OnScrollChanged()
        {
            onScrollChanged?.Invoke();
        }
    }
}
