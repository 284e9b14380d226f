/*
 * Adapts a .NET delegate into an Android click listener that calls it with the clicked view.
 */
using System;
using Android.Views;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Gestures
{
    public class ClickListener : Java.Lang.Object, View.IOnClickListener
    {
        private readonly Action<View> _clickAction;

        public ClickListener(Action clickAction)
        {
            // The parameterless form wraps the action and ignores the view.
            _clickAction = v => clickAction();
        }

        public ClickListener(Action<View> clickAction)
        {
            _clickAction = clickAction;
        }

        public void OnClick(View v)
        {
            _clickAction?.Invoke(v);
        }
    }
}
