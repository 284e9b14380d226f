/*
 * Wraps the MessageView of a comment row and turns a Comment into a MessageView.Message, including
 * attachments and a poll set made through the shared object factory. Link taps go to the app's URL
 * opener. Callers can pass a CompositeDisposable whose lifetime they manage, or use the
 * one-argument bind, where the holder keeps and replaces its own subscriptions. Assign Actions
 * before binding, because the bind copies the stored actions into the message.
 */
using System;
using System.Reactive.Disposables;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat;
using Nornetix.UI.Droid.Controls;

namespace Nornetix.UI.Droid.Adapters.Comments
{
    public class CommentViewHolder : Java.Lang.Object
    {
        private readonly MessageView messageView;
        private CommentActions actions;
        private CompositeDisposable ownSubscriptions;

        public CommentViewHolder(View view)
        {
            messageView = view.FindViewById<MessageView>(Resource.Id.commentViewHolder);
            messageView.OnLinkClick = url => Core.BusinessLogic.App.OpenUrl(url);
        }

        public MessageView MessageView => messageView;

        /// <summary>
        /// Handlers for a tap on an image, video or article attachment, set by the list adapter.
        /// </summary>
        public Action<RemoteFile> ViewImageAttachment { get; set; }

        public Action<ObjectLink> ViewVideoAttachment { get; set; }

        public Action<ArticleListItem> ViewArticleAttachment { get; set; }

        /// <summary>
        /// Write-only. It keeps the actions for later binds and pushes them to the message view at
        /// once.
        /// </summary>
        public CommentActions Actions
        {
            set
            {
                actions = value;
                messageView.SetActions(value);
            }
        }

        public void UpdateData(Comment model, CompositeDisposable dataSubscriptions)
        {
            // Only posted comments show a date, and every other state gets an empty date string.
            var dateTime = model.State == CommentState.Posted ? model.Date.DateTimeString() : string.Empty;

            // The poll factory and SetMessage both receive dataSubscriptions, which ties what they
            // register to that set's lifetime. A missing Info is replaced with an empty
            // UserCommentInfo.
            var message = new MessageView.Message
            {
                User = model.Author,
                DateTime = dateTime,
                Text = model.Text,
                SocialMediaLinks = model.SocialMediaLinks,
                Actions = actions,
                Attachments = new AttachmentsSet
                {
                    CommentVideos = model.CommentVideos,
                    CommentEvidences = model.CommentEvidences,
                    CommentAttachments = model.CommentAttachments,
                    CommentCases = model.CommentCases,
                    CommentPolls = ObjectFactory.Instance.Get<ICommentsPollFactory>().Create(model.Id, model.CommentPolls, dataSubscriptions)
                },
                Info = model.Info ?? new UserCommentInfo()
            };
            messageView.SetMessage(message, dataSubscriptions);
        }

        /// <summary>
        /// Binds with the holder's own subscriptions, which the next bind disposes.
        /// </summary>
        public void UpdateData(Comment model)
        {
            // Disposing first ends the previous bind's subscriptions before new ones are made. On
            // the first call the field is null and nothing is disposed.
            ownSubscriptions?.Dispose();
            ownSubscriptions = new CompositeDisposable();
            UpdateData(model, ownSubscriptions);
        }

        public void CleanData(CompositeDisposable dataSubscriptions)
        {
            // Shows an empty message, clearing what the previous bind displayed.
            messageView.SetMessage(new MessageView.Message(), dataSubscriptions);
        }

        /// <summary>
        /// Passes a ready-built message straight to the view, bypassing the Comment mapping and the
        /// stored actions.
        /// </summary>
        public void SetMessage(MessageView.Message message, CompositeDisposable dataSubscriptions)
        {
            messageView.SetMessage(message, dataSubscriptions);
        }
    }
}
