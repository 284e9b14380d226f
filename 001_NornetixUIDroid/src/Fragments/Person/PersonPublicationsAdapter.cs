/*
 * Fills RecyclerView rows from an evidence collection that keeps loading more items, and reports
 * taps on rows through OnClick. The view holder is created by EvidenceViewHolder.Create and filled
 * by Bind, which lays out the row one way for post items and another way for footprint items. Each
 * bind also replaces the row's click handler, which the holder keeps, so that a recycled row
 * reports only the item it currently shows.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using JetBrains.Annotations;
using Nornetix.CrossCutting;
using AndroidX.RecyclerView.Widget;
using View = Android.Views.View;

namespace Nornetix.UI.Droid.Fragments.Person
{
    public class PersonPublicationsAdapter : InfiniteCollectionAdapter<EvidenceItem>
    {
        
        /// <summary>
        /// Receives the tapped item. When it is null, taps do nothing because the call is
        /// null-conditional.
        /// </summary>
        public Action<EvidenceItem> OnClick { get; set; }

        public PersonPublicationsAdapter([NotNull] InfiniteCollectionEx<EvidenceItem> collection)
            : base(collection)
        {
        }

        protected override void OnBindItemViewHolder(global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var evidence = Collection.Items[position];
            // The cast holds because OnCreateItemViewHolder only creates EvidenceViewHolder
            // instances.
            var evidenceHolder = (EvidenceViewHolder) holder;
            evidenceHolder.Bind(evidence);

            // A recycled holder still has the handler from its previous bind. Removing it first
            // means one tap does not report both items. For example, a row bound to item 3 and
            // then reused for item 10 would otherwise raise OnClick for both.
            if (evidenceHolder.ClickHandler != null)
            {
                evidenceHolder.ItemView.Click -= evidenceHolder.ClickHandler;
            }
            
            // The lambda captures this bind's item. It is stored on the holder so that the next
            // bind can unsubscribe exactly this handler.
            evidenceHolder.ClickHandler = Weak.EventHandler(
                this, it => OnClick?.Invoke(evidence));

            evidenceHolder.ItemView.Click += evidenceHolder.ClickHandler;
        }

        /// <summary>
        /// Every row uses the same layout, whatever the viewType.
        /// </summary>
        protected override global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType) {
            return EvidenceViewHolder.Create(parent);
        }

        /// <summary>
        /// Looks up the row's child views once, at creation, so that Bind only sets their content
        /// and visibility.
        /// </summary>
        class EvidenceViewHolder : global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
        {
            internal View     mainView;
            private   TextView  title;
            private   TextView  authors;
            private   TextView  source;
            private   TextView  response;
            private   ImageView docIcon;
            private   View      freePdficon;
            private   TextView  voteForButton;
            private   TextView poollVallueTextView;
            private View articleSelfMasteryIdicator;
            private TextView EvidenceIconTitle;

            
            /// <summary>
            /// The handler currently attached to ItemView.Click. It is null until the first bind
            /// and is managed only by OnBindItemViewHolder.
            /// </summary>
            public EventHandler ClickHandler { get; set; }

            private EvidenceViewHolder(View itemView) : base(itemView)
            {
                mainView = itemView;
                
                title       = mainView.FindViewById<TextView>(Resource.Id.title);
                authors     = mainView.FindViewById<TextView>(Resource.Id.authors);
                source      = mainView.FindViewById<TextView>(Resource.Id.source);
                docIcon     = mainView.FindViewById<ImageView>(Resource.Id.imgDoc);
                freePdficon = mainView.FindViewById(Resource.Id.freePdfIcon);
                response    = mainView.FindViewById<TextView>(Resource.Id.response);
                voteForButton = mainView.FindViewById<TextView>(Resource.Id.voteForButton);
                poollVallueTextView = mainView.FindViewById<TextView>(Resource.Id.pollValue);
                articleSelfMasteryIdicator = mainView.FindViewById(Resource.Id.articleSelfMasteryIdicator);

                EvidenceIconTitle = mainView.FindViewById<TextView>(Resource.Id.EvidenceIconTitle);
            }

            public static EvidenceViewHolder Create(ViewGroup parent)
            {
                // Uses attachToRoot false because RecyclerView attaches the row itself. Passing
                // parent still lets the layout parameters resolve against it.
                var itemView = LayoutInflater.From(parent.Context)
                                             .Inflate(Resource.Layout.item_evidence, parent, false);

                return new EvidenceViewHolder(itemView);
            }

            public void Bind(EvidenceItem model)
            {
                // Reset on every bind, because only the Evidence branch may show the badge again.
                EvidenceIconTitle.Visibility = ViewStates.Gone;
                
                switch (model.ItemType) {
                    case EvidenceListItemEnum.Evidence: {

                        // An Evidence item type is treated as a PostItem. The cast throws if the
                        // model is of another type.
                        var pubmed = (PostItem) model;

                        title.Text = pubmed.Title;

                        // The local drawable replaces any image left from the row's previous item
                        // before the post's image source is requested.
                        docIcon.SetImageResource(Resource.Drawable.doc);
                    var src = pubmed.GetImageSrc();
                    docIcon.GetImageBitmapFromUrl(src);

					if (pubmed.HasFreePdf())
							freePdficon.Visibility = ViewStates.Visible;
						else
							freePdficon.Visibility = ViewStates.Gone;

						authors.Text = pubmed.JournalPostAuthors;
						authors.GoneIfEmpty();

						source.Text = pubmed.JournalName;
						source.GoneIfEmpty();

						articleSelfMasteryIdicator.SetProgressPercent(
							pubmed.SmProgress, ProgressType.Articles
						   , visibleIfNullEmptyOrZero: ViewStates.Gone);


						// This text only shows in the VoteOk case, which sets it again. The reset
						// below hides the response for the other states.
						response.Text = $"{pubmed.Responses} {Localizer.Localize("PostResponses")}";
						// All three vote widgets are hidden first, so each vote state shows only
						// what it needs. A state not listed leaves all three hidden.
						voteForButton.Visibility = ViewStates.Gone;
						response.Visibility = ViewStates.Gone;
						poollVallueTextView.Visibility = ViewStates.Gone;
						switch (pubmed.UserVoteState)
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
								response.Text = Localizer.Localize("VotePending");
								response.Visibility = ViewStates.Visible;
								break;
							case EvidenceUserVoteState.VoteOk:
								response.Text = $"{pubmed.Responses} {Localizer.Localize("PostResponses")}";
								response.Visibility = ViewStates.Visible;
								poollVallueTextView.Text = pubmed.EFootPrintValueFor;
								// The poll value is shown only when EFootPrintValueFor is
								// non-empty.
								poollVallueTextView.SetVisibleOrGone(!string.IsNullOrEmpty(poollVallueTextView.Text));
								break;
						}
						SetUpAsEvidenceIconTitle(pubmed);
						break;
                    }
                    
                    case EvidenceListItemEnum.EFootPrint:
					{
						// An EFootPrint item type is treated as an EFootprintItem, and the cast
						// throws otherwise. The badge stays hidden from the reset at the top of
						// Bind.
						var efp = (EFootprintItem) model;
                        title.Text = efp.Name;
                        if (efp.IsEBattle)
						{
                            docIcon.SetImageResource(Resource.Drawable.eBattleBarGraph);
                        }
                        else
						{
                            docIcon.SetImageResource(Resource.Drawable.eCaseBarGraph);
                        }
                        
                        freePdficon.Visibility = ViewStates.Gone;

						// Joins whichever topic parts are present. For example, category "Cardio"
						// with an empty title gives "Cardio", and both set gives "Cardio - Title".
						// When both are empty the text is empty, and GoneIfEmpty then hides the
						// view.
						authors.Text =
							(string.IsNullOrEmpty(efp.TopicCategoryName) && string.IsNullOrEmpty(efp.TopicTitle))
						  ? string.Empty
						  : string.Join(" - ", new[] { efp.TopicCategoryName, efp.TopicTitle }.Where(x => !string.IsNullOrEmpty(x)));
						authors.GoneIfEmpty();

						source.Text = efp.AuthorFullName;
						source.GoneIfEmpty();

						response.Text = string.Empty;
						// Footprint rows have no vote, poll or mastery information, so those views
						// are hidden.
						voteForButton.Visibility = ViewStates.Gone;
						poollVallueTextView.Visibility = ViewStates.Gone;
						articleSelfMasteryIdicator.Visibility = ViewStates.Gone;
						break;
                    }
                }
            }

            #region EvidenceIconTitle

            /// <summary>
            /// Picks one badge in priority order: Core, then Tested, then recently published. The
            /// first match wins, and no match hides the badge. For example, a Tested post published
            /// last week shows "Tested", not "New Article".
            /// </summary>
            public void SetUpAsEvidenceIconTitle(PostItem post)
            {

                if (post.EvidenceTypeId == EvidenceTypeEnum.Core)
                {
                    EvidenceIconTitle.Visibility = ViewStates.Visible;
                    EvidenceIconTitle.Text = "CORE";
                    EvidenceIconTitle.SetBackgroundColor(Android.Graphics.Color.ParseColor("#AD26C1"));
                    return;
                }
                else if(post.EvidenceTypeId == EvidenceTypeEnum.Tested)
                {
                    EvidenceIconTitle.Visibility = ViewStates.Visible;
                    EvidenceIconTitle.Text = "Tested";
                    EvidenceIconTitle.SetBackgroundColor(Android.Graphics.Color.ParseColor("#6396E7"));
                    return;
                }
                else if(post.PubDate != null && post.PubDate > DateTime.Now.AddMonths((-6)))
                {
                    EvidenceIconTitle.Visibility = ViewStates.Visible;
                    EvidenceIconTitle.Text = "New Article";
                    EvidenceIconTitle.SetBackgroundColor(Android.Graphics.Color.ParseColor("#58AB59"));
                    return;
                }

                EvidenceIconTitle.Visibility = ViewStates.Gone;
            }

            #endregion
        }
    }
}
