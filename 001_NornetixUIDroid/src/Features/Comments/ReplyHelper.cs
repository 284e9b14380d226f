/*
 * Shows a message input view in the given root to answer a reply request. On send, it fulfils the
 * request with the typed text and then dismisses the form. DismissOnClose is set so the form also
 * goes away when closed without sending.
 */
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Comments
{
    public class ReplyHelper
    {
        public static void HandleRequest(ReplyRequest request, ViewGroup root)
        {
            var form = new MessageInputView(root.Context)
            {
                DismissOnClose = true,
            };

            form.SendButton.Click += (sender, args) =>
            {
                request.Fulfill(new Reply
                {
                    Text = form.TextInput.Text,
                });

                form.Dismiss();
            };

            form.ShowIn(root);
        }
    }
}
