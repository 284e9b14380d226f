using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.BusinessLogic.ArticleNotes.Models;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.Notes;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using System.Reactive.Linq;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Adapters.Cases;
using Nornetix.UI.Droid.Adapters.QBank.TestExecution;
using Nornetix.UI.Droid.Controls.Article;
using Nornetix.UI.Droid.Controls.Notes;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Features.Articles.ArticleSetControls;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Features.QBank;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers.ViewHelpers;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Controls.PassPeak;

namespace Nornetix.UI.Droid.Features.Articles
{
	/// <summary>
	/// The article screen, in its scroll view (ArticleScrollView): its title, self progress and tag,
	/// text and links (each opened by OpenLinkCommand), and, once the article is loaded with a poll
	/// set, its polls (ArticlePollsFragment, which takes this screen's view model) with the
	/// evidence footprint's legend (FootprintLegendView); the cases related to it; its questions, a
	/// page shown as a standalone question is (QuestionViewHolder) with its media bar
	/// (MediaBarHelper); its notes in the notes panel (NotesPanel's NoteView cards in a
	/// SwipeableNotesViewContainer sliding in by NotesViewSheetBehavior, and closing by
	/// NotesViewResizeAnimation), where a tapped note shows its files and images and a note is added.
	/// The comments button opens the article's comments as a popup over the screen, closing it
	/// removes it.
	/// </summary>
	[NavigatableFragment(typeof(ArticleViewModel))]
	public class ArticleViewFragment : BaseViewModelFragment2<ArticleViewModel>, INavigationItemHost, ICommentsPopupHost
	{
		private TextView title;
		private Button commentsButton;
		private ArticleScrollView scroll;
		private SelfMasteryCircleProgressIndicator selfProgress;
		private CheckBox tagged;
		private TextView body;
		private LinearLayout links;
		private FrameLayout footprint;
		private TextView casesTitle;
		private ListView cases;
		private TextView questionsTitle;
		private FrameLayout question;
		private View mediaBar;
		private ViewPager mediaPager;
		private Button notesButton;
		private SwipeableNotesViewContainer notesPanel;
		private NotesViewSheetBehavior notesBehavior;
		private NotesPanel notes;
		private QuestionPage questionPage;

		public NavigationItem NavigationItem { get; } = new NavigationItem();

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.fragment_article_view, container, false);
			title = view.FindViewById<TextView>(Resource.Id.title);
			commentsButton = view.FindViewById<Button>(Resource.Id.article_comments_button);
			commentsButton.Text = Localizer.Localize("Comments");
			commentsButton.Click += CommentsButton_Click;
			scroll = view.FindViewById<ArticleScrollView>(Resource.Id.article_scroll);
			selfProgress = view.FindViewById<SelfMasteryCircleProgressIndicator>(Resource.Id.article_self_progress);
			tagged = view.FindViewById<CheckBox>(Resource.Id.article_tagged);
			tagged.Text = Localizer.Localize("Tag");
			body = view.FindViewById<TextView>(Resource.Id.article_body);
			links = view.FindViewById<LinearLayout>(Resource.Id.article_links);
			footprint = view.FindViewById<FrameLayout>(Resource.Id.article_footprint);
			casesTitle = view.FindViewById<TextView>(Resource.Id.article_cases_title);
			cases = view.FindViewById<ListView>(Resource.Id.article_cases);
			questionsTitle = view.FindViewById<TextView>(Resource.Id.article_questions_title);
			question = view.FindViewById<FrameLayout>(Resource.Id.article_question);
			mediaBar = view.FindViewById(Resource.Id.article_media_bar);
			mediaPager = view.FindViewById<ViewPager>(Resource.Id.article_media_pager);
			notesButton = view.FindViewById<Button>(Resource.Id.article_notes_button);
			notesPanel = view.FindViewById<SwipeableNotesViewContainer>(Resource.Id.article_notes_panel);

			// The notes panel slides in from the side over the article.
			notesBehavior = new NotesViewSheetBehavior();
			((CoordinatorLayout.LayoutParams)notesPanel.LayoutParameters).Behavior = notesBehavior;
			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			BindTopicPeakAndVoting(view);

			selfProgress.SetProgressType(ProgressType.Self);
			Bindings.Add(selfProgress.Circle.Bind(ViewModel.SelfProgress));
			Bindings.Add(selfProgress.Bind(ViewModel.IsTagged));

			Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
				.WhenSourceChanges(() =>
				{
					View.ShowStateOf(ViewModel.Load);
					// The questions are set last by the load, and tell of no change of their own;
					// the related cases, reset by the load, are asked for once it is done.
					if (questionPage == null && ViewModel.Questions != null)
					{
						ShowQuestions();
						ViewModel.Cases.LoadMore.ExecuteIfNotRunning(forwardErrors: false);
					}
				}));
			Bindings.Add(this.SetBinding(() => ViewModel.Article)
				.WhenSourceChanges(ShowArticle));
			Bindings.Add(this.SetBinding(() => ViewModel.IsTagged.Value)
				.WhenSourceChanges(() => tagged.Checked = ViewModel.IsTagged.Value == true));

			// The related cases page in as the list shows them.
			cases.Adapter = new InfiniteCollectionExAdapter<CaseBrief, InfiniteCollectionEx<CaseBrief>, CaseViewHolder>(
				ViewModel.Cases, Resource.Layout.activity_dashboard);
			Bindings.Add(this.SetBinding(() => ViewModel.Cases.Total.Value)
				.WhenSourceChanges(() => casesTitle.Text = $"{Localizer.Localize("Cases")} ({ViewModel.Cases.Total.Value ?? 0})"));

			notesButton.Visibility = ViewModel.NotesEnabled ? ViewStates.Visible : ViewStates.Gone;
			notes = new NotesPanel(ViewModel.NoteSet, view.FindViewById<LinearLayout>(Resource.Id.article_notes_list),
				view.FindViewById<ListView>(Resource.Id.article_note_files), view.FindViewById<RecyclerView>(Resource.Id.article_note_images),
				view.FindViewById<EditText>(Resource.Id.article_note_text), view.FindViewById<Button>(Resource.Id.article_add_note), NewNote);
			ViewModel.NoteSet.Notes.Events().CollectionChanged += Notes_CollectionChanged;
			ShowNotesCount();

			tagged.CheckedChange += Tagged_CheckedChange;
			notesButton.Click += NotesButton_Click;
		}

		public override void OnDestroyView()
		{
			commentsButton.Click -= CommentsButton_Click;
			tagged.CheckedChange -= Tagged_CheckedChange;
			notesButton.Click -= NotesButton_Click;
			notes.Dispose();
			ViewModel.NoteSet.Notes.Events().CollectionChanged -= Notes_CollectionChanged;
			base.OnDestroyView();
		}

		private void CommentsButton_Click(object sender, System.EventArgs e)
		{
			if (ChildFragmentManager.FindFragmentById(Resource.Id.article_comments_popup) is not CommentsPopupFragment)
			{
				ChildFragmentManager.SetFragment<CommentsPopupFragment>(Resource.Id.article_comments_popup);
			}
		}

		public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.CommentsPopup;

		public void OnClose(CommentsPopupFragment fragment) => ChildFragmentManager.BeginTransaction().Remove(fragment).Commit();

		private void ShowArticle()
		{
			if (ViewModel.Article == null)
			{
				return;
			}

			title.Text = ViewModel.Article.Title;
			body.Text = ViewModel.Article.Body?.Data;

			// Each of the article's links opens through the model's command.
			links.RemoveAllViews();
			foreach (var link in ViewModel.Article.Links)
			{
				var button = new Button(Context) { Text = link.Title ?? link.Href?.ToString() };
				button.Click += (_, _) => ViewModel.OpenLinkCommand.Execute(link);
				links.AddView(button);
			}

			// Only an article with a poll set has polls (the evidence poll or the case polls); the
			// polls fragment reads them from this screen's model when it is created.
			if (ViewModel.Polls != null || ViewModel.EvidencePoll != null)
			{
				ChildFragmentManager.SetFragment<ArticlePollsFragment>(Resource.Id.article_polls_container);
			}

			// The footprint's legend shows with the article's evidence footprint.
			footprint.RemoveAllViews();
			if (ViewModel.EFootprint != null)
			{
				footprint.AddView(new FootprintLegendView(Context));
			}

			// Once shown, a requested child (a note, a question) may be scrolled to.
			scroll.EnableScrollToChild();
		}

		/// <summary>
		/// The questions' title, and the current page shown as a standalone question is, with the
		/// media bar of its images and videos.
		/// </summary>
		private void ShowQuestions()
		{
			var questions = ViewModel.Questions;
			var any = questions?.PageCount > 0;
			questionsTitle.Visibility = question.Visibility = any ? ViewStates.Visible : ViewStates.Gone;
			if (!any)
			{
				return;
			}

			questionsTitle.Text = questions.Title;
			questionPage = questions.GetPage(questions.PageIndex);
			question.RemoveAllViews();
			var page = LayoutInflater.From(Context).Inflate(Resource.Layout.fragment_question, question, false);
			question.AddView(page);
			new QuestionViewHolder(page).Bind(questionPage, ViewScope);

			var media = new MediaBarHelper(mediaBar, questionPage);
			MediaPagerAdapter adapter = null;
			questionPage.ObserveProperty(m => m.Question)
				.Subscribe(_ =>
				{
					var q = questionPage.Question;
					if (q?.Body == null)
						return;
					adapter ??= new MediaPagerAdapter(ChildFragmentManager, q.Body.Images, q.ResponseImages, q.Body.Videos, q.ResponseVideos);
					media.ToogleMediaBar(adapter, mediaPager);
				})
				.InScopeOf(ViewScope);
			questionPage.ResponseExpanded.ObserveProperty(m => m.Value, false)
				.Subscribe(_ => media.ToogleMediaBar(adapter, mediaPager))
				.InScopeOf(ViewScope);
			questionPage.Load.ExecuteIfNotRunning();
		}

		private void Notes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => ShowNotesCount();

		/// <summary>
		/// The count of notes on the notes button; their cards are the notes panel's.
		/// </summary>
		private void ShowNotesCount() => notesButton.Text = GetString(Resource.String.article_notes, ViewModel.NoteSet.Notes.Count);

		private void NotesButton_Click(object sender, EventArgs e)
		{
			if (notesPanel.Visibility == ViewStates.Visible)
			{
				// The panel narrows away, then is gone.
				notesBehavior.Collapse();
				var close = new NotesViewResizeAnimation(notesPanel);
				close.PrepareAnimation(notesPanel.Width, 0);
				close.Duration = Resources.GetInteger(Android.Resource.Integer.ConfigShortAnimTime);
				close.SetAnimationListener(new NotesViewAnimationListener(() =>
				{
					notesPanel.Visibility = ViewStates.Gone;
					notesPanel.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
				}));
				notesPanel.StartAnimation(close);
			}
			else
			{
				notesPanel.Visibility = ViewStates.Visible;
				notesBehavior.Expand();
			}
		}

		/// <summary>
		/// A note typed in the panel, as a note on the article, once it is loaded.
		/// </summary>
		private NoteContainer NewNote(string text)
		{
			var article = ViewModel.Article;
			if (article == null)
			{
				return null;
			}

			var note = new ArticleNote
			{
				PostId = int.Parse(article.Id),
				Text = text,
				IsNote = true,
				IsHighlight = false,
				ActionDate = DateTime.Now,
				SpecialtyId = int.TryParse(article.Specialty?.Id, out var specialty) ? specialty : 0,
				MobileStartPosition = 0,
				MobileEndPosition = 0,
			};
			return new ArticleNoteContainer(note).WithPath(article.Specialty, article.Topic?.Title, "PMID: " + article.PMID);
		}

		private void Tagged_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			if (ViewModel.IsTagged.Value != e.IsChecked)
				ViewModel.IsTagged.Value = e.IsChecked;
		}
		#region Topic link, PassPeak and voting

		/// <summary>
		/// The topic the article belongs to (a tap opens it), its PassPeak panel, and its votes once
		/// loaded with a poll set: their count, or that a vote is pending.
		/// </summary>
		private void BindTopicPeakAndVoting(View view)
		{
			var topicLink = view.FindViewById<TopicLinkView>(Resource.Id.article_topic_link);
			var voting = view.FindViewById<TextView>(Resource.Id.article_voting);
			Bindings.Add(this.SetBinding(() => ViewModel.TopicLink).WhenSourceChanges(() => topicLink.Show(ViewModel.TopicLink)));
			Bindings.Add(view.FindViewById<PassPeakPanel>(Resource.Id.article_passpeak).Bind(ViewModel.Peak));

			VotingInfo shown = null;
			void ShowVoting() => voting.Text = shown == null ? null
				: shown.Voted ? $"{shown.VotesCount} {Localizer.Localize("Votes")}" : Localizer.Localize("VotePending");
			System.ComponentModel.PropertyChangedEventHandler changed = (_, _) => ShowVoting();
			Bindings.Add(this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() =>
			{
				if (shown == null && ViewModel.VotingInfo != null)
				{
					shown = ViewModel.VotingInfo;
					shown.PropertyChanged += changed;
				}
				ShowVoting();
			}));
			Bindings.Add(new GenericBinding(() => shown?.PropertyChanged -= changed));
		}

		#endregion

	}
}
