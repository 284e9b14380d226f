/*
 * Builds a chat reply input inside a LinearLayout. It has a separator, one multiline message
 * editor under a loading overlay, an attachments panel wrapping an editable attachment list, and a
 * row with attachment buttons and a send button. A public constructor must run so that Init stores
 * the Context before BindWith uses it. BindWith removes any previous children and rebuilds the
 * tree from an IInputWithAttachmentsViewModel, giving all children the same CompositeDisposable.
 * The editor is captured as a local so the send click can clear its focus and hide the keyboard.
 */
using System.Reactive.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments;
using Nornetix.UI.Droid.Helpers;
using static Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.LinearLayoutExtensions;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Reply
{
    public class MessageInputView : LinearLayout
    {
        private Context context;

        /// <summary>
        /// Does not call Init, so context stays null for a view created this way, while BindWith
        /// passes context to every child.
        /// </summary>
        protected MessageInputView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public MessageInputView(Context context, IAttributeSet attrs) : base(context, attrs) => Init(context);
        public MessageInputView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) => Init(context);
        public MessageInputView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) => Init(context);
        public MessageInputView(Context context) : base(context) => Init(context);

        private void Init(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Takes the interface, so any view model that exposes Message, Attachments and Send can
        /// drive this view. Calling it again replaces the children but does not dispose
        /// subscriptions from the earlier call.
        /// </summary>
        public void BindWith(IInputWithAttachmentsViewModel vm, System.Reactive.Disposables.CompositeDisposable subscriptions)
        {
            Background = new ColorDrawable(Color.White);
            SetMinimumHeight(DevicePointExtensions.Dp(100).Px);
            
            // Removes children from an earlier BindWith so that a rebind does not leave two input
            // trees in the view.
            RemoveAllViews();
            
            new VerticalStackView(context)
                {
                    // The LayeredLayout stacks FullScreenBlockLoadingView over the editor, with
                    // visibility driven by the negation of vm.Message.Enabled. Enabled true maps
                    // to false and hides the overlay; Enabled false maps to true and shows it. The
                    // attachments panel and its inner list both receive the same vm.Attachments.
                    Items = new List<View>()
                    {
                        new SeparatorView(context, null),
                        new LayeredLayout(context)
                        {
                            SizeOfContent = true,
                            Main = new EditTextMultilineView(context, null, 37)
                                .As(out var editText)
                                .WithStyle(LabelWithPlaceholderStyle.Message)
                                .BehaviorFor(vm.Message)
                                .Apply(subscriptions),
                            Additional = new FullScreenBlockLoadingView(context, 0.3f)
                                .BindVisibility(vm.Message.Enabled.Select(x => !x), subscriptions)
                        },
                        new AttachmentsPanelView(context, vm.Attachments, subscriptions)
                        {
                            Content = new EditableAttachmentsListView(context, vm.Attachments, subscriptions),
                        },
                        8.Dp().OfSpace(context),
                        new LinearLayout(context).Make(buttons =>
                            {
                                buttons.Orientation = Orientation.Horizontal;

                                // Weight 0 keeps the attachment buttons at their natural width,
                                // and the send button's weight 1 fills the rest of the row.
                                new AttachmentsButtonsPanelView(context, vm.Attachments, subscriptions)
                                    .AddInto(buttons, x => x.WidthOfSelf().Height(40.Dp()).Weight(0).MarginLeft(16.Dp()));

                                new AndroidX.AppCompat.Widget.AppCompatButton(context)
                                    .Make(send =>
                                    {
                                        // This handler only drops focus and hides the keyboard;
                                        // the button's enabled and disabled styles are chosen
                                        // through BindWith with vm.Send.
                                        send.ObserveClick()
                                            .Subscribe(x =>
                                            {
                                                editText.Input.ClearFocus();
                                                editText.Input.HideKeyboard();
                                            })
                                            .InScopeOf(subscriptions);
                                    })
                                    .BindWith(vm.Send, subscriptions, ButtonStyle.Message,
                                        ButtonStyle.MessageDisabled)
                                    .AddInto(buttons,
                                        x => x.WidthOfSelf().Height(40.Dp()).Weight(1).MarginLeft(16.Dp())
                                            .MarginRight(16.Dp()));
                            }),
                        8.Dp().OfSpace(context),
                    }
                }
                .AddInto(this, x => x.WidthOfParent().HeightOfParent());
        }
    }
}
