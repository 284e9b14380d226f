// Stand-in of Android for this project: androidx.appcompat.app.AlertDialog and its Builder. The
// dialog shows its title, message, items or view and up to three buttons (GetButton); clicking a
// button calls its handler and dismisses the dialog.
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public class AlertDialog : AppCompatDialog
    {
        readonly Dictionary<int, Button> buttons = new();

        protected AlertDialog(Context context, int themeResId) : base(context, themeResId)
        {
        }

        public string Message { get; private set; }

        public string[] Items { get; private set; }

        public View View { get; private set; }

        /// <summary>
        /// Gives null for a button that was never set, and gives the button as soon as Create has
        /// run. In AndroidX a shown dialog returns a hidden view for an unset button, and every
        /// button is null until the dialog is first shown.
        /// </summary>
        public Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out var button) ? button : null;

        /// <summary>
        /// Only the property changes; the message view that Build made keeps the old text, whereas
        /// AndroidX updates the shown message.
        /// </summary>
        public void SetMessage(string message) => Message = message;

        public void SetView(View view) => View = view;

        internal void Build(Builder b)
        {
            SetTitle(b.Title);
            Message = b.Message;
            Items = b.Items;
            View = b.View ?? (b.ViewLayoutResId != 0 ? LayoutInflater.From(Context).Inflate(b.ViewLayoutResId, null) : null);
            SetCancelable(b.Cancelable);
            if (b.CancelListener != null)
                SetOnCancelListener(b.CancelListener);
            if (b.DismissListener != null)
                SetOnDismissListener(b.DismissListener);

            var layout = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            if (Title != null)
                layout.AddView(new TextView(Context) { Text = Title });
            if (Message != null)
                layout.AddView(new TextView(Context) { Text = Message });
            if (Items != null)
            {
                for (var i = 0; i < Items.Length; i++)
                {
                    var which = i;
                    var item = new TextView(Context) { Text = Items[i], Clickable = true };
                    item.Click += (_, _) =>
                    {
                        b.ItemsHandler?.Invoke(this, new DialogClickEventArgs(which));
                        Dismiss();
                    };
                    layout.AddView(item);
                }
            }
            if (View != null)
                layout.AddView(View);
            // Buttons are added in the order they were set. AndroidX puts them at fixed places,
            // neutral then negative then positive, whatever the call order.
            foreach (var (which, text, handler) in b.Buttons)
            {
                var button = new Button(Context) { Text = text, Id = ButtonId(which) };
                button.Click += (_, _) =>
                {
                    handler?.Invoke(this, new DialogClickEventArgs(which));
                    Dismiss();
                };
                buttons[which] = button;
                layout.AddView(button);
            }
            SetContentView(layout);
        }

        static int ButtonId(int which) => which switch
        {
            DialogButtonType.Positive => 0x01020019,
            DialogButtonType.Negative => 0x0102001a,
            _ => 0x0102001b,
        };

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            readonly int themeResId;

            public Builder(Context context) : this(context, 0)
            {
            }

            public Builder(Context context, int themeResId)
            {
                this.context = context;
                this.themeResId = themeResId;
            }

            public Context Context => context;

            internal string Title { get; private set; }
            internal string Message { get; private set; }
            internal string[] Items { get; private set; }
            internal EventHandler<DialogClickEventArgs> ItemsHandler { get; private set; }
            internal View View { get; private set; }
            internal int ViewLayoutResId { get; private set; }
            internal bool Cancelable { get; private set; } = true;
            internal IDialogInterfaceOnCancelListener CancelListener { get; private set; }
            internal IDialogInterfaceOnDismissListener DismissListener { get; private set; }
            internal List<(int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons { get; } = new();

            public Builder SetTitle(string title)
            {
                Title = title;
                return this;
            }

            public Builder SetTitle(int titleId) => SetTitle(context.GetString(titleId));

            public Builder SetMessage(string message)
            {
                Message = message;
                return this;
            }

            public Builder SetMessage(int messageId) => SetMessage(context.GetString(messageId));

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                Items = items;
                ItemsHandler = handler;
                return this;
            }

            public Builder SetView(View view)
            {
                View = view;
                return this;
            }

            public Builder SetView(int layoutResId)
            {
                ViewLayoutResId = layoutResId;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                Cancelable = cancelable;
                return this;
            }

            Builder SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                Buttons.RemoveAll(b => b.Which == which);
                Buttons.Add((which, text, handler));
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Positive, text, handler);

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(context.GetString(textId), handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Negative, text, handler);

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(context.GetString(textId), handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Neutral, text, handler);

            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener)
            {
                CancelListener = listener;
                return this;
            }

            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener)
            {
                DismissListener = listener;
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context, themeResId);
                dialog.Build(this);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
