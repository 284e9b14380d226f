/*
 * Builds one message's attachment list as child views, rebuilt from scratch on every Set call.
 * Images and plain files, videos and evidence titles become views made here, and their taps go to
 * whatever CommentActions SetActions last gave. Cases and polls are handed to their own card
 * views. Every click subscription is added to the CompositeDisposable the caller passes, so the
 * rows stay live only as long as that scope. SetActions may come before or after Set, because each
 * tap reads the actions field when it fires.
 */
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Cases;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Polls;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls
{
    /// <summary>
    /// The attachments of one message in a thread, stacked under its text in the order images,
    /// videos, cases, polls, evidences; tapping an image, video or evidence opens it through the
    /// comment actions.
    /// </summary>
    public class ThreadItemAttachmentView : LinearLayout
    {
        /// <summary>
        /// One style serves every row: Title for text rows and Image for thumbnails.
        /// </summary>
        private readonly UploadedAttachmentStyle style = UploadedAttachmentStyle.Default;

        /// <summary>
        /// Null until SetActions runs; the handlers use ?. so a tap before then does nothing.
        /// </summary>
        private CommentActions actions;

        public ThreadItemAttachmentView(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
        }

        public void SetActions(CommentActions commentActions)
        {
            this.actions = commentActions;
        }

        /// <summary>
        /// Replaces the shown attachments; the rows' subscriptions live in the given scope.
        /// </summary>
        public void Set(AttachmentsSet attachments, CompositeDisposable subscriptions)
        {
            // Clearing first makes each call a full replacement rather than an append.
            RemoveAllViews();

            // A null set leaves the view empty.
            if (attachments == null)
                return;

            foreach (var image in attachments.CommentAttachments.SelfOrEmpty())
            {
                // Attachments of type 2 are images (as AttachmentThumbnailsSet reads them); any
                // other file shows its name.
                if (image.AttachmentType != 2)
                {
                    var file = new AppCompatTextView(Context);
                    file.ApplyStyle(style.Title);
                    // Only the last path segment of the URL is shown, e.g. ".../files/report.pdf"
                    // gives "report.pdf".
                    file.Text = System.IO.Path.GetFileName(image.AttachmentUrl);
                    file.ObserveClick()
                        .Subscribe(x => actions?.OnImageClick(image))
                        .InScopeOf(subscriptions);
                    // Every row below gets the same 8dp bottom margin, which spaces the stacked
                    // attachments.
                    file.AddInto(this, x => x.WidthOfParent().HeightOfSelf().MarginBottom(8.Dp()));
                    continue;
                }

                var view = new AppCompatImageView(Context);
                view.ApplyStyle(style.Image);
                view.SetScaleType(ImageView.ScaleType.FitCenter);
                // The thumbnail is preferred, and the full attachment URL is used when there is
                // none.
                view.GetImageBitmapFromUrl(image.ThumbnailUrl ?? image.AttachmentUrl);
                view.ObserveClick()
                    .Subscribe(x => actions?.OnImageClick(image))
                    .InScopeOf(subscriptions);
                view.AddInto(this, x => x.WidthOfParent().Height(192.Dp()).MarginBottom(8.Dp()));
            }

            foreach (var video in attachments.CommentVideos.SelfOrEmpty())
            {
                // The preview and title sit in one vertical row so that a single click target
                // covers both.
                var row = new LinearLayout(Context) { Orientation = Orientation.Vertical };

                var preview = new AppCompatImageView(Context);
                preview.ApplyStyle(style.Image);
                preview.SetScaleType(ImageView.ScaleType.FitCenter);
                // Content may be null; the ?. keeps a missing one from throwing here.
                preview.GetImageBitmapFromUrl(video.Content?.ThumbnailUrl);
                preview.AddInto(row, x => x.WidthOfParent().Height(192.Dp()));

                var title = new AppCompatTextView(Context);
                title.ApplyStyle(style.Title);
                title.Text = video.Title;
                title.AddInto(row, x => x.WidthOfParent().HeightOfSelf());

                row.ObserveClick()
                    .Subscribe(x => actions?.OnVideoClick(video))
                    .InScopeOf(subscriptions);
                row.AddInto(this, x => x.WidthOfParent().HeightOfSelf().MarginBottom(8.Dp()));
            }

            foreach (var caseBrief in attachments.CommentCases.SelfOrEmpty())
            {
                // The card opens its case itself when tapped.
                new CaseCardView(Context, caseBrief, subscriptions)
                    .AddInto(this, x => x.WidthOfParent().HeightOfSelf().MarginBottom(8.Dp()));
            }

            foreach (var poll in attachments.CommentPolls.SelfOrEmpty())
            {
                // The poll view gets the same subscription scope but not the comment actions.
                new AttachedPollView(Context, poll, subscriptions)
                    .AddInto(this, x => x.WidthOfParent().HeightOfSelf().MarginBottom(8.Dp()));
            }

            foreach (var article in attachments.CommentEvidences.SelfOrEmpty())
            {
                var title = new AppCompatTextView(Context);
                title.ApplyStyle(style.Title);
                title.Text = article.Title;
                title.ObserveClick()
                    .Subscribe(x => actions?.OnArticleClick(article))
                    .InScopeOf(subscriptions);
                title.AddInto(this, x => x.WidthOfParent().HeightOfSelf().MarginBottom(8.Dp()));
            }
        }
    }
}
