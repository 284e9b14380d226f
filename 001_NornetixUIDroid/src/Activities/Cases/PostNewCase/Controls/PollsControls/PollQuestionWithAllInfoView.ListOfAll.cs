/*
 * Builds the Android view tree for a poll's full details. It shows the question at the top, one
 * row per option bound to viewModel.Options, a link button that opens a related-question search
 * dialog, and the poll id. Each option row shows its index, its content and a footprint preview of
 * for/against scores. Tapping the preview shows or hides a panel of four buttons that attach
 * evidence through an article search, or start video selection, for or against the option. Every
 * Rx subscription made here goes into the caller's CompositeDisposable, so disposing it ends all
 * of these bindings.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls
{
    public partial class PollQuestionWithAllInfoView
    {
        /// <summary>
        /// Children are positioned relative to one another, so each anchor view must be added
        /// before the views that refer to it: options depends on question, and the button and id
        /// row depend on options.
        /// </summary>
        public class ListOfAll : RelativeLayout
        {
            public ListOfAll(Context context, PollDetailsViewModel viewModel, CompositeDisposable subscriptions) : base(context)
            {
                // The question spans the full width and sits 16dp below the top edge; its height
                // follows its own content.
                var question = new QuestionView(context: context, customStyle: null)
                   .BindWith(viewModel: viewModel, subscriptions: subscriptions)
                   .AddInto(this, x =>
                   {
                       return x.WidthOfParent()
                          .HeightOfSelf()
                          .AtTopOfParent(16.Dp());
                   });

                // BindWith builds one OptionWithEvidencesView per item in viewModel.Options
                // through the factory lambda, and passes that lambda a subscription scope s for
                // each row; the rows are stacked 16dp apart.
                var options = new VerticalStackView(context)
                {
                    Spacing = 16.Dp()
                }.BindWith(viewModel.Options,
                       (vm, s) => new OptionWithEvidencesView(context: context, viewModel: vm, subscriptions: s),
                       subscriptions)
                   .AddInto(this, x =>
                   {
                       return x.WidthOfParent()
                          .HeightOfSelf()
                          .Below(question, 8.Dp());
                   });

                // The related-question link sits in the same 48dp row as the poll id below the
                // options: it is inset 56dp from the left, while the id is aligned to the right.
                var relatedQuestion = new AppCompatButton(context: context)
                {
                    Text = "+ Add related question"
                }.ApplyStyle(ButtonStyle.Link)
                   .AddInto(this, x =>
                   {
                       return x.WidthOfSelf()
                          .Height(48.Dp())
                          .Below(options)
                          .AtLeftOfParent(56.Dp());
                   });

                // Each click constructs and shows a new dialog bound to viewModel.QuestionSearch.
                // No reference to the dialog is kept here.
                relatedQuestion.ObserveClick()
                   .Subscribe(onNext: _ =>
                   {
                       var searchDialog = new LifeSearchDialog<RelatedQuestionViewModel>(context: context, themeResId: Resource.Style.DarkTheme, reactiveSearch: viewModel.QuestionSearch);
                       searchDialog.Show();
                   }).InScopeOf(subscriptions);

                // The id text is set once from viewModel.Id when the view is built and is not
                // observed afterwards.
                var pollId = new AppCompatTextView(context: context)
                {
                    Text = viewModel.Id
                }.ApplyStyle(PollStyle.Default.PollId)
                   .AddInto(this, x =>
                   {
                       return x.WidthOfSelf().Height(48.Dp()).Below(options).AtRightOfParent();
                   });
            }

            /// <summary>
            /// One option row: the index on the left, the preview on the right and the content
            /// stretched between them, with a collapsible reference panel below.
            /// </summary>
            public class OptionWithEvidencesView : RelativeLayout
            {
                /// <summary>
                /// Resolved from ObjectFactory.Instance each time a row is constructed.
                /// </summary>
                readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

                public OptionWithEvidencesView(Context context, OptionDetailsViewModel viewModel, CompositeDisposable subscriptions) : base(context)
                {
                    var index = new OptionIndexView(context: context, viewModel: viewModel, subscriptions: subscriptions)
                       .AddInto(this, x => x.WidthOfSelf().HeightOfSelf().AtLeftOfParent().AtTopOfParent());

                    // Starts unavailable, so only the add label shows until HasSummary emits true.
                    var metrix = new EFootprintPreviewView(context: context);
                    metrix.SetAvailable(false);
                    metrix.AddInto(this, x => x.Width(100.Dp()).Height(32.Dp()).AtTopOfParent().AtRightOfParent());

                    // A width of 0 combined with left and right anchors makes the content fill the
                    // space between index and metrix, 8dp from each. Both anchors must already be
                    // added for this to work.
                    var optionsContent = new OptionContentView(context: context, viewModel: viewModel, subscriptions: subscriptions)
                       .AddInto(this, x => x.Width(0.Dp()).Height(32.Dp()).LeftToRightOf(anchor: index, 8.Dp()).RightToLeftOf(metrix, 8.Dp()));

                    // Captured through As(out ...) inside the collection initializer so the click
                    // handler further down can toggle it; it starts Gone, so the panel is hidden
                    // initially.
                    ReferencePanelView referencePanel;
                    new VerticalStackView(context)
                    {
                        Spacing = 12.Dp(),
                        Items = new List<View>
                        {
                            new ReferencePanelView(context: context, viewModel: viewModel, subscriptions: subscriptions).Make(modify: x => x.Visibility = ViewStates.Gone).As(out referencePanel)
                        }
                    }.AddInto(this, x => x.WidthOfParent().HeightOfSelf().HorizontalMargin(8.Dp()).Below(anchor: optionsContent, 16.Dp()));

                    // Switches the preview between the add label (false) and the two score values
                    // (true) each time the summary flag changes.
                    viewModel.HasSummary.Subscribe(onNext: hasSummary =>
                    {
                        metrix.SetAvailable(isAvailable: hasSummary);
                    })
                    .InScopeOf(subscriptions);

                    // Scores are written with ToString(), so the display uses the current
                    // culture's default formatting.
                    viewModel.ScoreFor.Subscribe(onNext: scoreFor =>
                    {
                        metrix.ValueFor.Text = scoreFor.ToString();
                    })
                    .InScopeOf(subscriptions);

                    viewModel.ScoreAgainst.Subscribe(onNext: scoreAgainst =>
                    {
                        metrix.ValueAgainst.Text = scoreAgainst.ToString();
                    })
                    .InScopeOf(subscriptions);

                    // Each tap on the preview flips the reference panel between Gone and Visible.
                    // Gone also removes it from layout, so the row shrinks when it is hidden.
                    metrix.ObserveClick().Subscribe(onNext: _ =>
                    {
                        if (referencePanel.Visibility == ViewStates.Gone)
                        {
                            referencePanel.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            referencePanel.Visibility = ViewStates.Gone;
                        }
                    })
                    .InScopeOf(subscriptions);
                }

                /// <summary>
                /// Wraps the inflated FootprintEvaluationView layout and exposes its three text
                /// views so callers can set the scores directly.
                /// </summary>
                public class EFootprintPreviewView : FrameLayout
                {
                    public EFootprintPreviewView(Context context) : base(context: context)
                    {
                        // Inflated with a null root so it is not attached yet; AddInto then
                        // attaches it and sizes it to fill this frame.
                        var view = LayoutInflater.From(context).Inflate(Resource.Layout.FootprintEvaluationView, root: null);
                        view.AddInto(this, x => x.WidthOfParent().HeightOfParent());

                        // The lookups happen in the constructor, so SetAvailable and the
                        // properties can be used as soon as construction finishes.
                        ValueFor = view.FindViewById<AppCompatTextView>(Resource.Id.valueFor);
                        ValueAgainst = view.FindViewById<AppCompatTextView>(Resource.Id.valueAgainst);
                        AddLabel = view.FindViewById<AppCompatTextView>(Resource.Id.addLabel);
                    }

                    public AppCompatTextView AddLabel { get; }

                    public AppCompatTextView ValueAgainst { get; }

                    public AppCompatTextView ValueFor { get; }

                    /// <summary>
                    /// Shows exactly one state. isAvailable = true hides AddLabel and shows both
                    /// values; false shows only AddLabel. Gone also frees the space of the hidden
                    /// views.
                    /// </summary>
                    public void SetAvailable(bool isAvailable)
                    {
                        AddLabel.Visibility = isAvailable ? ViewStates.Gone : ViewStates.Visible;
                        ValueFor.Visibility = isAvailable ? ViewStates.Visible : ViewStates.Gone;
                        ValueAgainst.Visibility = isAvailable ? ViewStates.Visible : ViewStates.Gone;
                    }
                }

                /// <summary>
                /// Four full-width, 40dp-high buttons spaced 8dp apart: evidence for, evidence
                /// against, video for and video against. The For and Against styles come from
                /// PollStyle.Default.
                /// </summary>
                public class ReferencePanelView : VerticalStackView
                {
                    public ReferencePanelView(Context context, OptionDetailsViewModel viewModel, CompositeDisposable subscriptions) : base(context)
                    {
                        Spacing = 8.Dp();

                        Items = new List<View>
                        {
                            new IconWithTitleButtonView(context: context, contentAlignment: Alignment.Center).Make(evidenceFor =>
                            {
                                evidenceFor.ApplyStyle(PollStyle.Default.For);
                                evidenceFor.Title.Text = "ADD EVIDENCE FOR";
                                evidenceFor.Icon.SetImageResource(Resource.Drawable.ic_short_text);
                                // Each click starts a new article search observed on this view.
                                // Only emissions whose Item1 is true pass the filter; their Item2
                                // is flattened into single items, moved onto the main thread and
                                // handed one by one to viewModel.AttachEvidenceFor. Both the click
                                // subscription and each search subscription are added to the
                                // shared scope.
                                evidenceFor.ObserveClick().Subscribe(onNext: a =>
                                    this.ObserveSearchingForPubmedArticle()
                                       .Where(x => x.Item1)
                                       .SelectMany(x => x.Item2)
                                       .ObserveOnMainThread()
                                       .Subscribe(onNext: viewModel.AttachEvidenceFor)
                                       .InScopeOf(subscriptions)).InScopeOf(subscriptions);
                            }).WithFrame(x =>
                            {
                                return x.WidthOfParent().Height(40.Dp());
                            }),
                            new IconWithTitleButtonView(context: context, contentAlignment: Alignment.Center).Make(evidenceAgainst =>
                            {
                                evidenceAgainst.ApplyStyle(PollStyle.Default.Against);
                                evidenceAgainst.Title.Text = "ADD EVIDENCE AGAINST";
                                evidenceAgainst.Icon.SetImageResource(Resource.Drawable.ic_short_text);
                                // Same pipeline as the evidence-for button, except that results go
                                // to viewModel.AttachEvidenceAgainst.
                                evidenceAgainst.ObserveClick().Subscribe(onNext: a =>
                                    this.ObserveSearchingForPubmedArticle()
                                       .Where(x => x.Item1)
                                       .SelectMany(x => x.Item2)
                                       .ObserveOnMainThread()
                                       .Subscribe(onNext: viewModel.AttachEvidenceAgainst)
                                       .InScopeOf(subscriptions))
                                   .InScopeOf(subscriptions);
                            }).WithFrame(x =>
                            {
                                return x.WidthOfParent().Height(40.Dp());
                            }),
                            new IconWithTitleButtonView(context: context, contentAlignment: Alignment.Center).Make(videoFor =>
                            {
                                videoFor.ApplyStyle(PollStyle.Default.For);
                                videoFor.Title.Text = "ADD VIDEO FOR";
                                videoFor.Icon.SetImageResource(Resource.Drawable.ic_play_arrow);
                                // Unlike the evidence buttons, the video buttons run a view-model
                                // navigation action directly on each click, with no search step
                                // here.
                                videoFor.ObserveClick().ExecuteWhenRaised(viewModel.NavigateToSelectVideoFor).InScopeOf(subscriptions);
                            }).WithFrame(x =>
                            {
                                return x.WidthOfParent().Height(40.Dp());
                            }),
                            new IconWithTitleButtonView(context: context, contentAlignment: Alignment.Center).Make(modify: videoAgainst =>
                            {
                                videoAgainst.ApplyStyle(PollStyle.Default.Against);
                                videoAgainst.Title.Text = "ADD VIDEO AGAINST";
                                videoAgainst.Icon.SetImageResource(Resource.Drawable.ic_play_arrow);
                                // Mirrors the video-for button but calls
                                // NavigateToSelectVideoAgainst; its subscription also lives in the
                                // shared scope.
                                videoAgainst.ObserveClick().ExecuteWhenRaised(viewModel.NavigateToSelectVideoAgainst).InScopeOf(subscriptions);
                            }).WithFrame(x =>
                            {
                                return x.WidthOfParent().Height(40.Dp());
                            })
                        };
                    }
                }
            }
        }
    }
}
