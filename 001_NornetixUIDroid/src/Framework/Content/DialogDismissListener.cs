/*
 * Adapts a delegate to Android's dialog dismiss listener. OnDismiss passes the dialog to the
 * stored action, and the constructor that takes a plain Action wraps it so that the dialog
 * argument is ignored.
 */
using System;
using Android.Content;

namespace Nornetix.UI.Droid.Framework.Content
{
    public class DialogDismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
    {
        private readonly Action<IDialogInterface> action;

        public DialogDismissListener(Action<IDialogInterface> action)
        {
            this.action = action;
        }

        public DialogDismissListener(Action action) :
            this(_ => action())
        {
        }

        public void OnDismiss(IDialogInterface? dialog)
        {
            action(dialog);
        }
    }
}
