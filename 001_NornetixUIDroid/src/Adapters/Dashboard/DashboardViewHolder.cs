/*
 * Renders one dashboard activity row that can stand for a topic, question, evidence article, case,
 * video or podcast, all laid out in the same view. The constructor finds every section once and
 * builds a helper for each. UpdateData hides all sections, shows the one matching the target type,
 * sets the header text, icon, color and image strip, then binds the comment block. A tap opens the
 * topic, question, evidence article or podcast through the navigation service, while case and
 * video taps do nothing. Opening a topic or question turns off the row's clickability until the
 * next bind.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic.Activity;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.Analytics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Common.UITheme;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat;
using Nornetix.UI.Droid.Adapters.Cases;
using Nornetix.UI.Droid.Adapters.Comments;
using Nornetix.UI.Droid.Adapters.Evidence;
using Nornetix.UI.Droid.Adapters.Video;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Gestures;

namespace Nornetix.UI.Droid.Adapters.Dashboard
{
    public class DashboardViewHolder : Java.Lang.Object
    {
        private readonly INavigationService navigationService;
        private readonly View itemView;
        /// <summary>
        /// The item from the latest bind. The click handler reads it, so a tap always acts on the
        /// current content of a reused row.
        /// </summary>
        private ActivityItem activityModel;
        private TextView topicNameView;
        private ImageView topicIconView;
        private LinearLayout itemHeaderView;
        private RecyclerView recyclerImage;

        private View evidenceMainView;

        private View caseContetnView;
        private View caseFooterView;
        private View videoMainView;
        private View videoFooterView;


        /// <summary>
        /// Built on the same root view, so it finds the comment MessageView inside this row's
        /// layout.
        /// </summary>
        private readonly CommentViewHolder commentsViewHolder;
        private readonly TopicActivityViewHelper topicHelper;
        private readonly QuestionActivityViewHelper questionHelper;
        private EvidenceViewHolder evidenceViewHolder;
        private CaseViewHolder caseViewHolder;
        private VideoViewHolder videoViewHolder;

        /// <summary>
        /// Replaced with a new adapter on every bind that has images.
        /// </summary>
        private ImageRecyclerAdapter imageRecyclerAdapter;

        /// <summary>
        /// Made once and attached to the row on each bind; it forwards taps to View_Click.
        /// </summary>
        private View.IOnClickListener clickListener;

        /// <summary>
        /// Copied to the comment holder and into the message on every bind, so set it before
        /// calling UpdateData.
        /// </summary>
        public CommentActions CommentActions { get; set; }

        public DashboardViewHolder(View view)
        {
            navigationService = ObjectFactory.Instance.Get<INavigationService>();

            itemView = view;

            topicHelper = new TopicActivityViewHelper(view);
            questionHelper = new QuestionActivityViewHelper(view);
            commentsViewHolder = new CommentViewHolder(view);

            // Tags impressions from this message view as comment impressions. The content id is
            // set per bind.
            commentsViewHolder.MessageView.ImpressionLocation = TargetLocationTypeEnum.Comment;

            // InitViews finds the header views and gives the image list its horizontal layout
            // manager, both of which UpdateData needs.
            InitViews(view);
            InitEvidence(view);

            InitCase(view);
            InitVideo(view);

            clickListener = new ClickListener(a => { View_Click(a, EventArgs.Empty); });
        }

        public void UpdateData(ActivityItem model, CompositeDisposable dataSubscriptions)
        {
            activityModel = model;
            // The row is reused, so without hiding everything first, sections from the previous
            // item's type would stay visible beside the new one.
            HideAllViews();
            // Clears the previous message before the new one is set near the end.
            commentsViewHolder.CleanData(dataSubscriptions);

            itemView.SetOnClickListener(clickListener);

            // Topic and question rows fill the header through their helpers. Evidence, case, video
            // and podcast set it through UpdateHeader. Podcasts have no body section and show only
            // the header and comments.
            if (model.Target.Type == ItemType.Topic)
            {
                topicHelper.UpdateData(model);
                topicHelper.MainView.Visibility = ViewStates.Visible;
                // Topic images use Url and question images use Link, and both become plain URL
                // strings.
                ShowImages(model.Topic.PrimaryImages.Select(x => x.Url).ToList());
                UpdateHeaderColor(model.Topic.Speciality?.Id);
            }
            else if (model.Target.Type == ItemType.Question)
            {
                questionHelper.UpdateData(model);
                questionHelper.MainView.Visibility = ViewStates.Visible;
                ShowImages(model.Question.Body.Images.Select(x => x.Link).ToList());
                UpdateHeaderColor(model.Question.Speciality?.Id);
            }
            else if (model.Target.Type == ItemType.Evidence)
            {
                evidenceViewHolder.UpdateData(model.Evidence);
                UpdateHeader(model.Evidence.Title, Resource.Mipmap.icon_tab_evidence);
                evidenceMainView.Visibility = ViewStates.Visible;
                // An empty sequence empties and collapses the image strip, so a reused row does
                // not keep the previous item's pictures.
                ShowImages(Enumerable.Empty<string>());
                UpdateHeaderColor(model.Evidence.Speciality?.Id);
            }
            else if (model.Target.Type == ItemType.Case)
            {
                caseViewHolder.UpdateData(model.Case);
                UpdateHeader(model.Case.Diagnosis, Resource.Drawable.mb_explanation);
                caseContetnView.Visibility = ViewStates.Visible;
                caseFooterView.Visibility = ViewStates.Visible;
                ShowImages(model.Case.Images);
                UpdateHeaderColor(model.Case.Speciality?.Id);
            }
            else if (model.Target.Type == ItemType.Video)
            {
                videoViewHolder.UpdateData(model.Video);
                UpdateHeader(model.Video.Title, Resource.Drawable.sm_stats_video);
                videoMainView.Visibility = ViewStates.Visible;
                videoFooterView.Visibility = ViewStates.Visible;
                ShowImages(Enumerable.Empty<string>());
                UpdateHeaderColor(model.Video.Speciality?.Id);
            }
            else if (model.Target.Type == ItemType.Podcast)
            {
                UpdateHeader(model.Podcast.Title, Resource.Drawable.mb_tab_podcasts);
                ShowImages(Enumerable.Empty<string>());
                UpdateHeaderColor(model.Podcast.Specialty?.Id);
            }

            // Runs for every type. An unmatched type leaves all body sections hidden, but the
            // header text, icon, color and image strip stay as the previous bind left them.
            commentsViewHolder.Actions = CommentActions;
            commentsViewHolder.MessageView.ImpressionContentId = model.Id;

            // Uses the attached comment when there is one and falls back to the activity's own
            // user, date and message. With no comment, links and attachment lists are null and
            // Info is an empty UserCommentInfo.
            commentsViewHolder.SetMessage(
                new MessageView.Message
                {
                    User = model.Comment?.Author ?? model.User,
                    DateTime = (model.Comment?.Date ?? model.Date).DateTimeString(),
                    Text = model.Comment?.Text ?? model.Message,
                    SocialMediaLinks = model.Comment?.SocialMediaLinks,
                    Actions = CommentActions,
                    Attachments = new AttachmentsSet
                    {
                        CommentVideos = model.Comment?.CommentVideos,
                        CommentEvidences = model.Comment?.CommentEvidences,
                        CommentAttachments = model.Comment?.CommentAttachments,
                        CommentCases = model.Comment?.CommentCases,
                        CommentPolls = ObjectFactory.Instance.Get<Core.Presentation.Comments.ICommentsPollFactory>().Create(model.Comment?.Id, model.Comment?.CommentPolls, dataSubscriptions)
                    },
                    Info = model.Comment?.Info ?? new Core.DataContracts.Comments.UserCommentInfo()
                },
                dataSubscriptions);

            // Turns taps back on after ShowTopicView or ShowQuestionView turned them off during an
            // earlier use of this row.
            EnableClick();
        }


        /// <summary>
        /// Sets a new adapter even when the same images come again. An empty sequence removes the
        /// child views and sets the strip to Gone.
        /// </summary>
        private void ShowImages(System.Collections.Generic.IEnumerable<string> images)
        {
            if (images.Any())
            {
                imageRecyclerAdapter = new ImageRecyclerAdapter(images, null);
                recyclerImage.SetAdapter(imageRecyclerAdapter);
                recyclerImage.Visibility = ViewStates.Visible;
            }
            else
            {
                recyclerImage.RemoveAllViewsInLayout();
                recyclerImage.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Dispatches on the target type stored by the last bind. The case and video branches are
        /// empty, so those rows do nothing on a tap.
        /// </summary>
        private void View_Click(object sender, EventArgs e)
        {
            if (activityModel.Target.Type == ItemType.Topic)
            {
                ShowTopicView(activityModel.Topic);
}
else if (activityModel.Target.Type == ItemType.Question)
{
    ShowQuestionView(activityModel.Question);
}
else if (activityModel.Target.Type == ItemType.Evidence)
{
    navigationService!.ShowArticle(activityModel.Evidence);
}
else if (activityModel.Target.Type == ItemType.Case)
{
}
else if (activityModel.Target.Type == ItemType.Video)
{
}
else if (activityModel.Target.Type == ItemType.Podcast)
{
    navigationService.ShowPodcast(activityModel.Podcast.AsObjectLink());
}
}

        /// <summary>
        /// Called before navigating, so the row ignores further taps until UpdateData calls
        /// EnableClick.
        /// </summary>
        private void DisableClick()
        {
            itemView.Clickable = false;
        }

        private void EnableClick()
        {
            itemView.Clickable = true;
        }

        private void ShowTopicView(Topic topic)
        {
            DisableClick();
            navigationService!.ShowTopic(topic.AsObjectLink());
        }

        private void ShowQuestionView(Question question)
        {
            DisableClick();
            navigationService!.ShowQuestion(question.AsObjectLink());
        }

        /// <summary>
        /// Covers only the body sections. The header and image strip are left alone and reset by
        /// each branch of UpdateData.
        /// </summary>
        private void HideAllViews()
        {
            questionHelper.MainView.Visibility = ViewStates.Gone;
            topicHelper.MainView.Visibility = ViewStates.Gone;
            evidenceMainView.Visibility = ViewStates.Gone;
            caseContetnView.Visibility = ViewStates.Gone;
            caseFooterView.Visibility = ViewStates.Gone;
            videoMainView.Visibility = ViewStates.Gone;
            videoFooterView.Visibility = ViewStates.Gone;
        }

        private void InitEvidence(View view)
        {
            evidenceViewHolder = new EvidenceViewHolder();
            evidenceViewHolder.Initialize(view);

            evidenceMainView = view.FindViewById(Resource.Id.evidenceMainView);
        }

        private void InitCase(View view)
        {
            caseViewHolder = new CaseViewHolder();
            caseViewHolder.Initialize(view);

            caseContetnView = view.FindViewById(Resource.Id.caseContentView);
            caseFooterView = view.FindViewById(Resource.Id.caseFooterView);
        }

        private void InitVideo(View view)
        {
            videoViewHolder = new VideoViewHolder();
            videoViewHolder.Initialize(view);

            videoMainView = view.FindViewById(Resource.Id.videoMainView);
            videoFooterView = view.FindViewById(Resource.Id.videoFooterView);
        }

        private void InitViews(View view)
        {
            topicNameView = view.FindViewById<TextView>(Resource.Id.topicNameView);
            topicIconView = view.FindViewById<ImageView>(Resource.Id.topicIconView);
            itemHeaderView = view.FindViewById<LinearLayout>(Resource.Id.itemHeader);

            recyclerImage = view.FindViewById<RecyclerView>(Resource.Id.recyclerImages);

            var layoutManager = new LinearLayoutManager(view.Context, LinearLayoutManager.Horizontal, false);
            recyclerImage.SetLayoutManager(layoutManager);
        }

        /// <summary>
        /// The id is null when the item has no specialty. GetSpecialtyColor returns a color string,
        /// and Color.ParseColor turns it into an Android color or throws if the string cannot be
        /// parsed.
        /// </summary>
        private void UpdateHeaderColor(string id)
        {
            var headerColor = Color.ParseColor(ColorSchema.Current.GetSpecialtyColor(id));
            itemHeaderView.SetBackgroundColor(headerColor);
        }

        /// <summary>
        /// Used for every type except topic and question, whose helpers write the same header
        /// views.
        /// </summary>
        private void UpdateHeader(string title, int icon)
        {
            topicNameView.Text = title;
            topicIconView.SetImageResource(icon);
        }
    }


    /// <summary>
    /// Fills the shared header for topic items with the topic title and a star icon, which is
    /// loaded once per helper.
    /// </summary>
    public class TopicActivityViewHelper
    {
        private readonly TextView topicNameView;
        private readonly ImageView topicIconView;
        private readonly Drawable topicIcon;

        public TopicActivityViewHelper(View view)
        {
            // Looks up topicNameView and topicIconView by the same ids as DashboardViewHolder on
            // the same root, so both write to the same header views.
            MainView = view.FindViewById<LinearLayout>(Resource.Id.topicActivityLayout);
            topicNameView = view.FindViewById<TextView>(Resource.Id.topicNameView);
            topicIconView = view.FindViewById<ImageView>(Resource.Id.topicIconView);
            topicIcon = ContextCompat.GetDrawable(view.Context, Resource.Drawable.markdown_star_icon);
                }

        public LinearLayout MainView { get; }

        /// <summary>
        /// Changes only the header text and icon; the caller sets MainView's visibility.
        /// </summary>
        public void UpdateData(ActivityItem model)
        {
            topicNameView.Text = model.Topic.Title;
            topicIconView.SetImageDrawable(topicIcon);
        }
    }
}
