/*
 * Builds a vertical comment form and binds it to a CommentInputForm. Children are added in display
 * order: close button, the caller's optional content, the message input, the caller's optional
 * attachments and the send button. BehaviorFor ties the input to the form's message in both
 * directions and the send button to the form's send action. All its subscriptions are scoped to
 * the behaviour set's disposables. Active gates only the input, so an inactive form still shows
 * and runs its send button.
 */
using System;
using System.Reactive.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// The comment form: a close button, the caller's extra content, the message input, the
    /// caller's attachments view and the send button. While inactive the input takes no text.
    /// </summary>
    public class FormWithAttachmentsView : LinearLayout
    {
        private readonly AppCompatEditText message;
        private readonly AppCompatButton send;
        private bool active;

        public FormWithAttachmentsView(Context context, View content = null, View attachments = null) : base(context)
        {
            Orientation = Orientation.Vertical;
            Background = new ColorDrawable(Color.White);

            new AppCompatImageButton(context)
                .As(out var close)
                .Make(x => x.SetImageResource(Resource.Drawable.close_x_day))
                .AddInto(this, x => x.Width(40.Dp()).Height(40.Dp()).MarginLeft(8.Dp()));
            Close = close;

            // Optional views are skipped when null, and the remaining children keep their order.
            content?.AddInto(this, x => x.WidthOfParent().HeightOfSelf());

            new AppCompatEditText(context)
                .As(out message)
                .AddInto(this, x => x.WidthOfParent().HeightOfSelf().MarginLeft(16.Dp()).MarginRight(16.Dp()));

            attachments?.AddInto(this, x => x.WidthOfParent().HeightOfSelf());

            new AppCompatButton(context)
                .As(out send)
                .AddInto(this, x => x.WidthOfParent().Height(40.Dp()).MarginLeft(16.Dp()).MarginRight(16.Dp()));

            // Set through the property so that the input starts disabled, not only the field
            // false.
            Active = false;
        }

        public View Close { get; }

        public bool Active
        {
            get => active;
            set
            {
                active = value;
                // Only the input follows Active; close and send stay as they are.
                message.Enabled = value;
            }
        }

        public void Focus()
        {
            message.RequestFocus();
            message.ShowKeyboard();
        }

        public void LeaveFocus()
        {
            message.ClearFocus();
            message.HideKeyboard();
        }

        /// <summary>
        /// The message follows the form's text both ways; the send button shows the send action's
        /// title and state and runs it on a tap.
        /// </summary>
        public BehaviorSet<CommentInputForm, FormWithAttachmentsView> BehaviorFor(CommentInputForm viewModel) =>
            new BehaviorSet<CommentInputForm, FormWithAttachmentsView>(viewModel, this)
            .With(x =>
            {
                // The Where guard breaks the loop: typing sets the view model, which emits the
                // same text, which equals the input and is dropped. Without the guard, Text would
                // be reset on every keystroke and the cursor moved.
                x.ViewModel.Message.Value
                    .Where(text => text != x.View.message.Text)
                    .Subscribe(text => x.View.message.Text = text)
                    .InScopeOf(x.Subscriptions);
                // Every text change, including one set from the view model, is written back to
                // Message.
                Observable.FromEventPattern<Android.Text.TextChangedEventArgs>(
                        h => x.View.message.TextChanged += h, h => x.View.message.TextChanged -= h)
                    .Subscribe(_ => x.ViewModel.Message.Set(x.View.message.Text))
                    .InScopeOf(x.Subscriptions);
                // The hint is read once, so a later title change does not reach it.
                x.View.message.Hint = x.ViewModel.Message.Title;

                var button = x.ViewModel.SendButton;
                // StartWith gives the button its current title, enabled state and visibility at
                // once, before any change event arrives.
                button.Title.TextChanged.StartWith(button.Title.Text)
                    .Subscribe(title => x.View.send.Text = title)
                    .InScopeOf(x.Subscriptions);
                button.Enability.EnabledChanged.StartWith(button.Enability.IsEnabled)
                    .Subscribe(enabled => x.View.send.Enabled = enabled)
                    .InScopeOf(x.Subscriptions);
                // Gone takes the button out of the layout, not just out of sight.
                button.Visibility.VisibilityChanged.StartWith(button.Visibility.IsVisible)
                    .Subscribe(visible => x.View.send.Visibility = visible ? ViewStates.Visible : ViewStates.Gone)
                    .InScopeOf(x.Subscriptions);
                x.View.send.ObserveClick()
                    .Subscribe(_ => button.Execution.Operation.Run(false))
                    .InScopeOf(x.Subscriptions);
            });
    }
}
