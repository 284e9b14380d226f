/*
 * Keeps a comment input form model and a message input view in sync both ways, and forwards
 * send-button taps to the model's Send command. The constructor sets up the bindings and
 * subscribes the click handler. Detach undoes both, and should be called when the view goes away,
 * since the button's Click event holds a reference to this object.
 */
using System;
using Android.Text;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.UI.Droid.Controls;
using Nornetix.Shared.Helpers;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.UI.Droid.Features.Comments
{
    public class MessageInputFormBinding : IBinding
    {
        private readonly Bindings bindings;

        public MessageInputFormBinding(MessageInputView view, CommentInputForm model)
        {
            View  = view;
            Model = model;

            // Each TwoWay binding names a target event so that changes made in the view flow back
            // to the model. Active listens to the view's ActiveChanged event, and Text listens to
            // the input's TextChanged event.
            bindings = new Bindings
            {
                {
                    this.SetBinding(
                        () => Model.Active,
                        () => View.Active,
                        BindingMode.TwoWay)
                        .ObserveTargetEvent(nameof(MessageInputView.ActiveChanged))
                },
                {
                    this.SetBinding(
                        () => Model.Text,
                        () => View.TextInput.Text,
                        BindingMode.TwoWay)
                        .ObserveTargetEvent<TextChangedEventArgs>(nameof(View.TextInput.TextChanged))
                },
            };

            View.SendButton.Click += SendButton_Click;
        }

        public MessageInputView View { get; }

        public CommentInputForm Model { get; }

        public void Detach()
        {
            bindings.Clear();

            // Removes the same handler that the constructor added.
            View.SendButton.Click -= SendButton_Click;
        }


        private void SendButton_Click(object sender, EventArgs e)
        {
            Model.Send.Execute();
        }
    }
}
