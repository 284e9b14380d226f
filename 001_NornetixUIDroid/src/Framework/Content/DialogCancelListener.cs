/*
 * Adapts a delegate to Android's dialog cancel listener. OnCancel passes the dialog to the stored
 * action, and the constructor that takes a plain Action wraps it so that the dialog argument is
 * ignored.
 */
using System;
using Android.Content;

namespace Nornetix.UI.Droid.Framework.Content
{
    public class DialogCancelListener : Java.Lang.Object, IDialogInterfaceOnCancelListener
    {
        private readonly Action<IDialogInterface> action;

        public DialogCancelListener(Action<IDialogInterface> action)
        {
            this.action = action;
        }

        public DialogCancelListener(Action action) :
            this(_ => action())
        {
        }

        public void OnCancel(IDialogInterface? dialog)
        {
            action(dialog);
        }
    }
}
