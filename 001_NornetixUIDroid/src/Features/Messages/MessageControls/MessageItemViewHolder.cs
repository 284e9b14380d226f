/*
 * Renders one chat message row inside a reactive table. MessageItemView lays out an avatar, a
 * message bubble holding the text and attachments, and a timestamp under the bubble.
 * MessageItemViewHolder connects that view to the ReactiveTableViewCell base. Create builds the
 * view once per holder, picking left or right alignment from isAuthor, and ties the view's
 * rotation to the root view model's direction. Set, called by the base cell with an item view
 * model, passes it to Bind, which fills the text and subscribes to the time, time-visibility and
 * avatar streams. Subscriptions made per item go into the scope handed to Set, and the rotation
 * subscription goes into the global scope.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Messages;
using Nornetix.Core.Presentation.Messages.Chat;
using Nornetix.UI.Droid.Extensions;
using Nornetix.Core.Presentation.Comments;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Framework.Text;
using Nornetix.UI.Droid.Helpers;
using Size = Android.Util.Size;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls
{
    using Nornetix.UI.Droid.Helpers;

    public class MessageItemViewHolder : ReactiveTableViewCell<Core.Presentation.Messages.Chat.MessageItemViewModel, MessageItemViewHolder.MessageItemView>
    {
        /// <summary>
        /// The content column is inset 48 dp on both sides, which leaves room for the 40 dp avatar
        /// at its 4 dp edge offset whichever side it sits on.
        /// </summary>
        public class MessageItemView : RelativeLayout
        {
            /// <summary>
            /// Kept only so that each Bind can pass it to the attachment view.
            /// </summary>
            private readonly Core.Presentation.Comments.CommentActions commentActions;
            private readonly AppCompatImageView avatar;
            private readonly AppCompatTextView message;
            private readonly AppCompatTextView time;
            private readonly ThreadItemAttachmentView attachments;

            public MessageItemView(Context context, CommentActions commentActions, Alignment alignment = Alignment.Left) : base(context)
            {
                this.commentActions = commentActions;
                // Left alignment gets the Author style. Because Create maps isAuthor to Left, the
                // user's own messages appear on the left.
                var style = alignment == Alignment.Left ? MessageItemStyle.Author : MessageItemStyle.AnotherUser;

                avatar = new AppCompatImageView(context);
                avatar.SetScaleType(ImageView.ScaleType.CenterCrop);
                avatar.AddInto(this, x => x.Width(40.Dp()).Height(40.Dp())
                    .AtTopOfParent()
                    .If(alignment == Alignment.Left, a => a.AtLeftOfParent(4.Dp()), b => b.AtRightOfParent(4.Dp())));

                var content = new ConstraintLayout(context);
                content.AddInto(this, x => x.WidthOfParent().HeightOfSelf().HorizontalMargin(48.Dp()));

                var messageBox = new RelativeLayout(context);
                messageBox.ApplyStyle(style.Message);
                // The bubble wraps its content and hugs the left or right edge of the content
                // column, matching the avatar's side.
                messageBox.AddInto(content, x => x.WidthOfSelf()
                    .HeightOfSelf()
                    .If(alignment == Alignment.Left,
                        a => a.LeftToLeftOfParent(),
                        b => b.RightToRightOfParent()));

                message = new AppCompatTextView(context);
                message.ApplyStyle(style.Message);
                // A minimum of 100 dp keeps a very short message from producing a narrow bubble.
                message.SetMinimumWidth(100.Dp().Px);
                message.SetOnTouchListener(ClickableSpanTouchListener.Instance);
                message.AddInto(messageBox, x => x.WidthOfSelf().HeightOfSelf().Margin(8.Dp()));

                attachments = new ThreadItemAttachmentView(context)
                    .AddInto(messageBox, x => x.WidthOfParent().HeightOfSelf().Below(message));

                time = new AppCompatTextView(context);
                time.ApplyStyle(style.Time);
                time.SetLines(1);
                // Single-line timestamp placed 4 dp under the bubble and indented 8 dp from the
                // bubble's left edge, whatever the alignment.
                time.AddInto(content, x => x.WidthOfSelf()
                    .HeightOfSelf()
                    .TopToBottomOf(messageBox)
                    .MarginTop(4.Dp())
                    .LeftToLeftOf(messageBox)
                    .MarginLeft(8.Dp()));
                content.AddRule(new ViewsShouldHaveGreatestWidth(context, 8.Dp(), messageBox, time));

                // A 4 dp spacer under the content column separates this row from the next one.
                LinearLayoutExtensions.OfSpace(4.Dp(), null)
                    .AddInto(this, x => x.WidthOfSelf().HeightOfSelf()
                        .Below(content));
            }

            private void SetAvatar(string profilePicture)
            {
                var isAbsoluteUri = false;
                if(!string.IsNullOrEmpty(profilePicture)) 
                    isAbsoluteUri = System.Uri.TryCreate(profilePicture, UriKind.Absolute, out var uriResult)
                        && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);

                // Outline clipping needs API 21 or later. On those versions the picture is clipped
                // to the shape of the background drawable, and on older versions it is drawn
                // unclipped.
                if(((int)Build.VERSION.SdkInt) >= 21)
                {
                    avatar.SetBackgroundResource(2131230904);
                    avatar.OutlineProvider = ViewOutlineProvider.Background;
                    avatar.ClipToOutline = true;
                }

                if (isAbsoluteUri)
                    avatar.GetImageBitmapFromUrl(profilePicture);
                else
                    avatar.SetImageResource(2131231479);
            }

            public void Bind(MessageItemViewModel vm, CompositeDisposable subscriptions)
            {
                // The text is set directly from the data rather than from a stream, so each bind
                // replaces it immediately.
                message.SetText(TextFormattingUtil.GetMessageFormatted(Context, vm.Data.MessageBody), TextView.BufferType.Spannable);

                // These subscriptions go into the per-item scope passed in by Set, not into the
                // holder's global scope.
                vm.FormattedMessageTime
                    .Subscribe(formattedTime => time.Text = formattedTime)
                    .InScopeOf(subscriptions);

                vm.DisplayTime
                    .Subscribe(shouldDisplayTime => time.Visibility = shouldDisplayTime ? ViewStates.Visible : ViewStates.Gone)
                    .InScopeOf(subscriptions);

                vm.DisplayAvatar
                    .Subscribe(shouldDisplayAvatar =>
                    {
                        avatar.Visibility = shouldDisplayAvatar ? ViewStates.Visible : ViewStates.Gone;
                        // The image is reloaded each time the stream emits true; when the value is
                        // false the view is only hidden.
                        if (shouldDisplayAvatar) SetAvatar(vm.Data.FromUserProfilePicture);

                    })
                    .InScopeOf(subscriptions);

                // Visibility is decided once per bind from IsEmpty. The list and the actions are
                // still passed on even when the view is hidden.
                attachments.Visibility = vm.Attachments.IsEmpty ? ViewStates.Gone : ViewStates.Visible;
                attachments.Set(vm.Attachments, subscriptions);
                attachments.SetActions(commentActions);
            }
        }

        private readonly MessageViewModel root;

        public MessageItemViewHolder(MessageViewModel root, MessageItemView view, CompositeDisposable globalSubscriptions) : base(view, globalSubscriptions)
        {
            this.root = root;
        }

        protected override void Set(MessageItemView view, MessageItemViewModel vm, CompositeDisposable subscriptions)
        {
            view.Bind(vm, subscriptions);
        }

        /// <summary>
        /// isAuthor selects the alignment. Each new view gets its own subscription to the root
        /// direction, tied to globalSubscriptions because the view lives as long as the holder.
        /// </summary>
        public static MessageItemViewHolder Create(MessageViewModel root, ViewGroup parent, CompositeDisposable globalSubscriptions, bool isAuthor, CommentActions commentActions)
        {
            var itemView = new MessageItemView(parent.Context, commentActions, isAuthor ? Alignment.Left : Alignment.Right);

            root.Direction.Value
                .Subscribe(direction =>
                {
                    // Set to 180 for RecentOnBottom and back to 0 for any other direction, so a
                    // later change in direction is reflected on views already created.
                    if(direction.Direction == MessageViewModel.DirectionValue.RecentOnBottom)
                        itemView.Rotation = 180;
                    else itemView.Rotation = 0;
                })
                .InScopeOf(globalSubscriptions);

            return new MessageItemViewHolder(root, itemView, globalSubscriptions);
        }
    }
}
