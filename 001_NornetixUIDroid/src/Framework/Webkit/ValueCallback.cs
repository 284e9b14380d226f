/*
 * Adapts a .NET Action to the WebView value callback interface, handing each received Java object
 * to it. A null action does nothing.
 */
using System;
using Android.Webkit;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Framework.Webkit
{
    public class ValueCallback : Object, IValueCallback
    {
        private readonly Action<Object> receive;

        public ValueCallback(Action<Object> receive)
        {
            this.receive = receive;
        }

        public void OnReceiveValue(Object value)
        {
            receive?.Invoke(value);
        }
    }
}
