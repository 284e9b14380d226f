/*
 * Holds the views of one evidence list row and fills them from an EvidenceItem, which ItemType
 * marks as either a PostItem or an EFootprintItem. Initialize must run first: it looks up every
 * child view and hooks the free-PDF click. UpdateData then rewrites texts, icons and visibilities
 * so that a recycled row shows the new item. The item last bound is kept in Model, which the click
 * handler and IsThisIsCurrentModel both read.
 */
using System;
using Android.Graphics;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Extensions;
using Android.Views;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Presentation.Mastery;
using System.Linq;
using Nornetix.Core.Data.Evidence;

namespace Nornetix.UI.Droid.Adapters.Evidence
{
    public class EvidenceViewHolder : Java.Lang.Object, IViewHolder<EvidenceItem>
    {
        internal EvidenceItem Model;
        internal View mainView;
        private TextView title;
        private TextView authors;
        private TextView source;
        private TextView response;
        private ImageView docIcon;
        private View freePdficon;
        private TextView voteForButton;
        private TextView poollVallueTextView;
        private View articleSelfMasteryIdicator;
        private TextView EvidenceIconTitle;
        /// <summary>
        /// Resolved from ObjectFactory in the constructor, so an INavigationService must be
        /// registered there before any holder is created.
        /// </summary>
        private INavigationService navigationService;

        public EvidenceViewHolder()
        {
            this.navigationService = ObjectFactory.Instance.Get<INavigationService>();
        }

        public void Initialize(View view)
        {
            mainView = view;
            title = mainView.FindViewById<TextView>(Resource.Id.TitleView);
            authors = mainView.FindViewById<TextView>(Resource.Id.JournalPostAuthorsView);
            source = mainView.FindViewById<TextView>(Resource.Id.JournalNameView);
            docIcon = mainView.FindViewById<ImageView>(Resource.Id.DocIcon);
            freePdficon = mainView.FindViewById(Resource.Id.freePdficon);
            response = mainView.FindViewById<TextView>(Resource.Id.responseView);
            voteForButton = mainView.FindViewById<TextView>(Resource.Id.voteForButton);
            poollVallueTextView = mainView.FindViewById<TextView>(Resource.Id.poollVallueTextView);
            articleSelfMasteryIdicator = mainView.FindViewById(Resource.Id.articleSelfMasteryIdicator);
            EvidenceIconTitle = mainView.FindViewById<TextView>(Resource.Id.EvidenceIconTitle);
            // Handlers are attached here, once per holder, and not in UpdateData, so rebinding a
            // recycled row never adds a second click handler.
            BindEvents();
        }

        public void UpdateData(EvidenceItem model)
        {
            Model = model;

            //close evidenceIcon tag
            EvidenceIconTitle.Visibility = ViewStates.Gone;

            // Only the two ItemType values below are handled. For any other value the views keep
            // what the previous item set, apart from the hidden icon tag.
            switch (model.ItemType)
            {

                case EvidenceListItemEnum.Evidence:
                    // The as cast gives null if an item tagged Evidence is not a PostItem, and the
                    // next line would then throw NullReferenceException.
                    var post = (model as PostItem);

                    title.Text = post.Title;

                    docIcon.SetImageResource(Resource.Drawable.nbme_doc);

                    var url = post.GetImageSrc();

                    docIcon.GetImageBitmapFromUrl(url);

                    freePdficon.Visibility = post.HasFreePdf()
                        ? ViewStates.Visible
                        : ViewStates.Gone;

                    authors.Text = post.JournalPostAuthors;
                    authors.GoneIfEmpty();
                    source.Text = post.JournalName;
                    source.GoneIfEmpty();

                    articleSelfMasteryIdicator.SetProgressPercent(post.SmProgress, goneOnNull: true);

                    response.Text = string.Format("{0} {1}", post.Responses, Localizer.Localize("PostResponses"));

                    // All three vote-related views are hidden first, so each state below only
                    // shows the one it needs. A state not listed leaves all three hidden.
                    voteForButton.Visibility = ViewStates.Gone;
                    response.Visibility = ViewStates.Gone;
                    poollVallueTextView.Visibility = ViewStates.Gone;

                    switch (post.UserVoteState)
                    {
                        case EvidenceUserVoteState.NotVote:
                            voteForButton.Visibility = ViewStates.Visible;
                            voteForButton.Text = Localizer.Localize("Vote");
                            break;
                        case EvidenceUserVoteState.NotVoteHasCme:
                            voteForButton.Visibility = ViewStates.Visible;
                            voteForButton.Text = Labels.CaseVote;
                            break;
                        case EvidenceUserVoteState.VoteLessNeeded:
                            response.Visibility = ViewStates.Visible;
                            response.Text = Localizer.Localize("VotePending");
                            break;
                        case EvidenceUserVoteState.VoteOk:
                            response.Visibility = ViewStates.Visible;
                            response.Text = string.Format("{0} {1}", post.Responses, Localizer.Localize("PostResponses"));
                            poollVallueTextView.Text = post.EFootPrintValueFor;
                            // The check reads the text after it is assigned, so a null value and
                            // an empty value for EFootPrintValueFor both hide the view.
                            poollVallueTextView.SetVisibleOrGone(!string.IsNullOrEmpty(poollVallueTextView.Text));
                            break;
                        default:
                            break;
                    }

                    SetUpAsEvidenceIconTitle(post);

                    break;
                case EvidenceListItemEnum.EFootPrint:
                    var footprint = (model as EFootprintItem);
                    title.Text = footprint.Name;

                    if (footprint.IsEBattle)
                    {
                        docIcon.SetImageResource(Resource.Drawable.nbme_composite);
                    }
                    else
                    {
                        docIcon.SetImageResource(Resource.Drawable.orange_doc);
                    }

                    freePdficon.Visibility = ViewStates.Gone;

                    // Joins the non-empty parts of category and topic title with " - ". Category
                    // "Cardio" with title "Murmurs" gives "Cardio - Murmurs", category alone gives
                    // "Cardio", and both empty give string.Empty.
                    authors.Text = string.IsNullOrEmpty(footprint.TopicCategoryName) && string.IsNullOrEmpty(footprint.TopicTitle)
                        ? string.Empty
                        : string.Join(" - ", new[] { footprint.TopicCategoryName, footprint.TopicTitle }.Where(x => !string.IsNullOrEmpty(x)));
                    authors.GoneIfEmpty();

                    source.Text = footprint.AuthorFullName;
                    source.GoneIfEmpty();
                    response.Text = string.Empty;

                    voteForButton.Visibility = ViewStates.Gone;
                    poollVallueTextView.Visibility = ViewStates.Gone;

                    articleSelfMasteryIdicator.Visibility = ViewStates.Gone;

                    break;
            }
        }

        /// <summary>
        /// Compares the given item with the one last passed to UpdateData using ==, so callers can
        /// check whether this holder still shows that item.
        /// </summary>
        public bool IsThisIsCurrentModel(EvidenceItem model)
        {
            return Model == model;
        }

        private void BindEvents()
        {
            freePdficon.Click += FreePdficon_Click;
        }

        /// <summary>
        /// Reads Model when the click happens, so after the holder is rebound the article opened is
        /// the row's current item, not the one bound when the handler was attached.
        /// </summary>
        private void FreePdficon_Click(object sender, EventArgs e)
        {
            this.navigationService.ShowArticle(this.Model);
        }

        /// <summary>
        /// Picks at most one tag, in priority order: Core, then Tested, then a publication date
        /// within six months of the local current time. A post that is both Core and recent is
        /// labeled CORE.
        /// </summary>
        public void SetUpAsEvidenceIconTitle(PostItem post)
        {
            if (post.EvidenceTypeId == EvidenceTypeEnum.Core)
            {
                EvidenceIconTitle.Visibility = ViewStates.Visible;
                EvidenceIconTitle.Text = "CORE";
                EvidenceIconTitle.SetBackgroundColor(Color.ParseColor("#AD26C1"));
            }
            else if (post.EvidenceTypeId == EvidenceTypeEnum.Tested)
            {
                EvidenceIconTitle.Visibility = ViewStates.Visible;
                EvidenceIconTitle.Text = "Tested";
                EvidenceIconTitle.SetBackgroundColor(Color.ParseColor("#6396E7"));
            }
            else if (post.PubDate != null && post.PubDate > DateTime.Now.AddMonths(-6))
            {
                EvidenceIconTitle.Visibility = ViewStates.Visible;
                EvidenceIconTitle.Text = "New Article";
                EvidenceIconTitle.SetBackgroundColor(Color.ParseColor("#58AB59"));
            }
            else
            {
                EvidenceIconTitle.Visibility = ViewStates.Gone;
            }
        }
    }
}
