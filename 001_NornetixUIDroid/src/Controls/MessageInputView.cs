// Written from its callers (CommentsFragment, ReplyHelper, MessageInputFormBinding), which no file
// held: the plain comment input, a text box with close and send buttons, without attachments
// (MessageInputWithAttachmentsView is the one with attachments).
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// Comment input lying over its parent at the bottom: close button, text input, send button.
    /// It is active while the input has focus; the close button makes it inactive, and with
    /// DismissOnClose also removes it. ShowIn adds it over a root as a pop-up and activates it.
    /// </summary>
    public class MessageInputView : FrameLayout
    {
        readonly LinearLayout form;
        bool active;

        public MessageInputView(Context context) : base(context)
        {
            // Transparent so the content behind shows above the form.
            Background = new ColorDrawable(Color.Transparent);

            form = new LinearLayout(context)
            {
                Orientation = Orientation.Vertical,
                Background = new ColorDrawable(Color.White),
                Clickable = true,
            };
            form.SetMinimumHeight(MinHeight);

            new AppCompatImageButton(context)
                .As(out var close)
                .Make(x => x.SetImageResource(Resource.Drawable.close_x_day))
                .AddInto(form, x => x.Width(40.Dp()).Height(40.Dp()).MarginLeft(8.Dp()));
            CloseButton = close;

            new AppCompatEditText(context)
                .As(out var text)
                .AddInto(form, x => x.WidthOfParent().HeightOfSelf().MarginLeft(16.Dp()).MarginRight(16.Dp()));
            TextInput = text;

            new AppCompatButton(context)
                .As(out var send)
                .Make(x => x.Text = "SEND")
                .AddInto(form, x => x.WidthOfParent().Height(40.Dp()).MarginLeft(16.Dp()).MarginRight(16.Dp()));
            SendButton = send;

            AddView(form, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Bottom));

            TextInput.FocusChange += (sender, args) =>
            {
                if (args.HasFocus)
                    Active = true;
            };
            CloseButton.Click += (sender, args) => Active = false;
        }

        public event EventHandler ActiveChanged;

        public View CloseButton { get; }

        public EditText TextInput { get; }

        public Button SendButton { get; }

        public int MinHeight => 60.Dp().Px;

        /// <summary>
        /// Removes the input from its parent when it is closed.
        /// </summary>
        public bool DismissOnClose { get; set; }

        public bool Active
        {
            get => active;
            set
            {
                if (active == value)
                    return;

                active = value;

                if (value)
                {
                    TextInput.RequestFocus();
                    TextInput.ShowKeyboard();
                }
                else
                {
                    TextInput.ClearFocus();
                    TextInput.HideKeyboard();

                    if (DismissOnClose)
                        Dismiss();
                }

                ActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void ShowIn(ViewGroup root)
        {
            // Detaching first keeps AddView from failing when the view already has a parent.
            this.RemoveFromParent();
            root.AddView(this, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            Active = true;
        }

        public void Dismiss()
        {
            TextInput.HideKeyboard();
            this.RemoveFromParent();
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Touches outside the form are not consumed and reach the views below.
            return false;
        }
    }
}
