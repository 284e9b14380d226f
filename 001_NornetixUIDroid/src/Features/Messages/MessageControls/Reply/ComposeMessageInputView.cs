/*
 * Builds a message composer inside a FrameLayout. It has a scrolling body with Subject and Body
 * multiline editors and an editable attachments list, and a footer row with an attachments button
 * panel and a send button. A public constructor must run first so that Init stores the Context.
 * BindWith then discards any existing children and rebuilds the whole tree from a
 * MessageEditorViewModel, handing every child the same CompositeDisposable. The two editors are
 * captured as locals so the send button's click handler can reach them.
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
using Nornetix.Core.Presentation.Messages;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments;
using Nornetix.UI.Droid.Helpers;
using static Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ViewExtensions;
using static Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.LinearLayoutExtensions;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Reply
{
    public class ComposeMessageInputView : FrameLayout
    {
        /// <summary>
        /// Set only by Init; every child view created in BindWith is constructed with it.
        /// </summary>
        private Context context;

        /// <summary>
        /// Does not call Init, so context is left null when the view is created this way, while
        /// BindWith passes context to every child it builds.
        /// </summary>
        protected ComposeMessageInputView(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Each public constructor runs the base FrameLayout constructor and then Init.
        /// </summary>
        public ComposeMessageInputView(Context context, IAttributeSet attrs) : base(context, attrs) => Init(context);
        public ComposeMessageInputView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) => Init(context);
        public ComposeMessageInputView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) => Init(context);
        public ComposeMessageInputView(Context context) : base(context) => Init(context);

        private void Init(Context context)
        {
            this.context = context;
        }
        
        /// <summary>
        /// Can be called more than once, since the old tree is removed before a new one is built.
        /// Subscriptions from earlier calls are not disposed here; the caller's CompositeDisposable
        /// decides their lifetime.
        /// </summary>
        public void BindWith(MessageEditorViewModel vm, System.Reactive.Disposables.CompositeDisposable subscriptions)
        {
            Background = new ColorDrawable(Color.White);
            // Converts 100 dp to pixels for the current density, so the composer keeps the same
            // physical minimum height on any screen.
            SetMinimumHeight(DevicePointExtensions.Dp(100).Px);
            
            // Clears children left by a previous BindWith so that rebinding does not stack a
            // second layout on top of the first.
            RemoveAllViews();
            
            // Header is left empty and Body holds the editors and attachment list inside a
            // ScrollLayout. Footer is a separate slot that is not inside that ScrollLayout.
            new ScreenLayout(context)
            {
                Header = new Nothing(context),
                Body = new ScrollLayout(context)
                {
                    Item = new VerticalStackView(context)
                    {
                        Items = new List<View>()
                        {
                            8.Dp().OfSpace(context),
        
                            new SeparatorView(context, null),
                            StyleExtension.ApplyStyle(new AndroidX.AppCompat.Widget.AppCompatTextView(context)
                                    { Text = "Subject" }, LabelStyle.MessageEditorSectionTitle)
                                .WithFrame(x => x.WidthOfSelf().HeightOfSelf().MarginTop(8.Dp()).MarginLeft(16.Dp())),
                            new EditTextMultilineView(context, null, 37)
                                .As(out var subjectEditText)
                                .WithStyle(LabelWithPlaceholderStyle.Message)
                                .BehaviorFor(vm.Subject)
                                .Apply(subscriptions),
                            new SeparatorView(context, null),

                            StyleExtension.ApplyStyle(new AndroidX.AppCompat.Widget.AppCompatTextView(context)
                                    { Text = "Body" }, LabelStyle.MessageEditorSectionTitle)
                                .WithFrame(x => x.WidthOfSelf().HeightOfSelf().MarginTop(8.Dp()).MarginLeft(16.Dp())),
                            new EditTextMultilineView(context, null, 37)
                                .As(out var editText)
                                .WithStyle(LabelWithPlaceholderStyle.Message)
                                .BehaviorFor(vm.Body)
                                .Apply(subscriptions),
                            new EditableAttachmentsListView(context, vm.Attachments, subscriptions),
                            8.Dp().OfSpace(context),
                        }
                    },
                },
                Footer = new VerticalStackView(context)
                {
                    Items = new List<View>()
                    {
                        new LinearLayout(context).Make(buttons =>
                        {
                            buttons.Orientation = Orientation.Horizontal;
                            
                            // Weight 0 keeps the attachment buttons at their own width, while the
                            // send button below has weight 1 and takes the rest of the row.
                            new AttachmentsButtonsPanelView(context, vm.Attachments, subscriptions)
                                .AddInto(buttons, x => x.WidthOfSelf().Height(40.Dp()).Weight(0).MarginLeft(16.Dp()));

                            // Enabled and disabled looks come from BindWith with vm.SendButton;
                            // the click subscription inside Make only handles focus and the
                            // keyboard.
                            new AndroidX.AppCompat.Widget.AppCompatButton(context)
                                .Make(send =>
                                {
                                    send.ObserveClick()
                                        .Subscribe(x =>
                                        {
                                            // Both editors are handled because either one may hold
                                            // focus when Send is tapped; subjectEditText and
                                            // editText were captured by As(out ...) while the list
                                            // was being built.
                                            subjectEditText.Input.ClearFocus();
                                            subjectEditText.Input.HideKeyboard();
                                            editText.Input.ClearFocus();
                                            editText.Input.HideKeyboard();
                                        })
                                        .InScopeOf(subscriptions);
                                })
                                .BindWith(vm.SendButton, subscriptions, ButtonStyle.Message, ButtonStyle.MessageDisabled)
                                .AddInto(buttons, x => x.WidthOfSelf().Height(40.Dp()).Weight(1).MarginLeft(16.Dp()).MarginRight(16.Dp()));
                        }),
                        8.Dp().OfSpace(context),
                    }
                }
            }.AddInto(this, x => x.WidthOfParent().HeightOfParent());
        }
    }
}
