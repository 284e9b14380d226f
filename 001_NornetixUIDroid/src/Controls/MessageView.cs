using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Analytics;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Messages.Chat;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// Shows one comment or message: its author, date and text, whose web addresses are links;
    /// keeps the actions, attachments and impression data of the message for the rows that use them.
    /// </summary>
    public class MessageView : LinearLayout
    {
        private TextView authorView;
        private TextView dateView;
        private TextView textView;

        public MessageView(Context context) : base(context)
        {
            Initialize(context);
        }

        public MessageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        protected MessageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Action<string> OnLinkClick { get; set; }

        public string ImpressionContentId { get; set; }

        public TargetLocationTypeEnum ImpressionLocation { get; set; }

        public Message CurrentMessage { get; private set; }

        public CommentActions Actions { get; private set; }

        private void Initialize(Context context)
        {
            Orientation = Orientation.Vertical;
            AddView(authorView = new TextView(context));
            AddView(dateView = new TextView(context));
            AddView(textView = new TextView(context));
            // Links in the text respond to taps.
            textView.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
        }

        public void SetActions(CommentActions actions)
        {
            Actions = actions;
        }

        /// <summary>
        /// Shows the message; the subscriptions of the message's attachments live in the given scope.
        /// </summary>
        public void SetMessage(Message message, CompositeDisposable dataSubscriptions)
        {
            CurrentMessage = message;
            if (message.Actions != null)
            {
                Actions = message.Actions;
            }

            authorView.Text = message.User == null ? string.Empty : $"{message.User.FirstName} {message.User.LastName}".Trim();
            dateView.Text = message.DateTime ?? string.Empty;
            // A link opens through the row's handler, else the message's actions, else the comments'
            // own link handling.
            textView.TextFormatted = Helpers.TextFormattingUtil.GetMessageFormatted(message.Text, url => (OnLinkClick ?? Actions?.ViewLink ?? CommentLinksHandler.OpenUrl)(url));
        }

        public class Message
        {
            public UserBrief User { get; set; }

            public string DateTime { get; set; }

            public string Text { get; set; }

            public List<SocialMediaLink> SocialMediaLinks { get; set; }

            public CommentActions Actions { get; set; }

            public AttachmentsSet Attachments { get; set; }

            public UserCommentInfo Info { get; set; }
        }
    }
}
