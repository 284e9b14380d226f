/*
 * Backs the article screen. On its first start it loads the article once and spreads the data
 * across notes, topic link, evidence footprint, voting and polls, questions, self-mastery
 * progress, tag state, pass-peak details and the paged cases list. Initialize must run before
 * start, because it stores the parameters that Load reads and builds the comment popup whose
 * default count Load sets. When a note or highlight is added, a message goes out on the messenger
 * channel and self-progress may advance, and VotingInfo is kept in step with whichever poll view
 * is created.
 */
using FluentValidation;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesService.Interface;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.Mapping;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.BusinessLogic.Polls;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.PassPeak;
using Nornetix.Core.Presentation.Polls;
using Nornetix.Core.Presentation.Poll;
using PollViewModel = Nornetix.Core.Presentation.Poll.PollViewModel;
using Nornetix.Core.Presentation.Topics;
using Nornetix.Core.Presentation.GlobalEvents;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Nornetix.Core.Presentation.Notes;
using Nornetix.Core.Infrastructure.Helpers;

namespace Nornetix.Core.Presentation.Articles
{
	public class ArticleViewModel : ViewModel, IHasInitializer<ArticleViewModel.Params>, ITitleProvider, ITrackable
	{
		public Params ParametersLink => link;

		private Params link;
		private ArticleItem article;
		private TopicLink topicLink;
		private EvidenceFootprint eFootprint;
		private string title;
		
		private readonly IMessenger _messenger;
		private readonly ICommentThreadFactory _threads;

		private int _noteId;

		public bool NotesEnabled => UserHasPermission(UserPermission.NoteSystem);

		public ArticleViewModel(
			IMessenger messenger,
			IAlertPresenter alerts,
			IArticleNotesService articleNotesService,
			IApiService api,
			INavigationService navigation,
			ISelfMasteryService masteryService,
			IContentService contentService,
			PassPeakModel peak,
			IRemoteDocuments documents,
			ICommentThreadFactory threads)
		{
			_threads = threads;
			_messenger = messenger;
			// Notes and highlights both route to one handler, so an addition to either list counts
			// the same way.
			NoteSet = new NotesCollection(new ArticleNoteEngine(articleNotesService), Lifecyle, alerts, documents);
			NoteSet.Notes.Events().CollectionChanged += NoteSet_NoteCollectionChanged;
			NoteSet.Highlights.Events().CollectionChanged += NoteSet_NoteCollectionChanged;
			NoteSet.NoteReinforced += NoteSet_NoteReinforced;

			Load = new AsyncOperation(async ct =>
			{
				// A non-null Article marks the data as loaded, so running Load again after a
				// successful load does nothing.
				if (Article == null)
				{
					var data = await api.Articles.Get(link.Id, ct);

					// Notes that lack either mobile position are dropped, and the rest are ordered
					// by start position. Only entries with IsNote true get a path built from
					// specialty, topic title and a "PMID: " label.
					NoteSet.Set(
						data.ArticleNotes
							.Where(n => n.MobileEndPosition.HasValue && n.MobileStartPosition.HasValue)
							.OrderBy(n => n.MobileStartPosition)
							.Select(n => { var r = new ArticleNoteContainer(n.AsArticleNote()); if (n.IsNote == true) r.WithPath(data.Specialty, data.Topic?.Title, "PMID: " + data.PMID); return r; }));

					var attrs = await contentService.GetAttibutes(ItemType.Evidence, data.Id, ct);

					TopicLink = new TopicLink { Speciality = data.Specialty, Topic = data.Topic };

					if (data.EFootprintChartLink != null)
					{
						// Accessible is true when there is no poll set or no Voted meta value, and
						// false only when the poll set reports Voted as false.
						EFootprint = new EvidenceFootprint(api)
						{
							Source = data.EFootprintChartLink,
							Accessible = data.PollSetLink?.GetMetaBool("Voted") ?? true
						};
					}

					if (data.PollSetLink != null)
					{
						VotingInfo = new VotingInfo
						{
							Voted = data.PollSetLink.GetMetaBool("Voted"),
							VotesCount = data.PollSetLink.GetMetaInt("ResponseCount")
						};

						if (EFootprint != null)
						{
							// From here on the footprint's accessibility follows VotingInfo.Voted.
							VotingInfo.ObserveChange(nameof(VotingInfo.Voted), () => EFootprint.Accessible = this.VotingInfo.Voted);
						}

						// Non-evidence posts use the poll collection, while evidence posts use a
						// single PollViewModel keyed by the parsed article id.
						if (data.Type != PostType.Evidence)
						{
							this.Polls = new PollCollectionViewModel();
							this.Polls.SetPollSet(data.PollSetLink);

							Polls.ResponsesTotal.Changed += (a, b) => VotingInfo.VotesCount = this.Polls.ResponsesTotal.Value;

							// Voted is true once the collection is no longer waiting for a vote.
							Polls.WaitingForVote.Changed += (_, __) => VotingInfo.Voted = !Polls.WaitingForVote.Value;
						}
						else {
							EvidencePoll = ViewModelFactory.Create<PollViewModel>();
							EvidencePoll.Init(int.Parse(data.Id), ItemType.Article);

							EvidencePoll.Loaded += () => {
								var hasAllPolls = EvidencePoll.AllPollsReplied;

								if (hasAllPolls)
								{
									// This adds the first result's Total of each poll, and a
									// missing poll or result counts as 0. For example, totals of
									// 12, 0 and 7 give a sum of 19.
									var sum = Enumerable.Range(0, EvidencePoll.PollsCount)
										.Select(i => EvidencePoll[i]?.Results?.FirstOrDefault()?.Total ?? 0)
										.Sum();

									VotingInfo.VotesCount = sum;
								}
								
								// If any poll is unanswered, Voted becomes false and VotesCount
								// keeps its previous value.
								VotingInfo.Voted = hasAllPolls;
							};
						}
					}

					// A title passed in through Initialize takes precedence, and the article's own
					// title is used only when none was given.
					if (string.IsNullOrEmpty(Title))
					{
						Title = data.Title;
					}

					// Article is assigned before Cases.Reset because the cases loader returns an
					// empty result while Article is null.
					Article = data;

					Cases.Reset();

					// CommentsPopup exists only after Initialize, so Load depends on Initialize
					// having run.
					CommentsPopup.Thread.Total.SetDefaultCount(data.CommentsLink.GetMetaInt("Count"));
					Questions = new QuestionsSet(data.Questions);
					SelfProgress.SetValue(attrs.Progress ?? 0);
					IsTagged.SetValue(attrs.IsTagged ?? false);
					Peak.HasTitle = true;
					Peak.Specialty = data.Specialty;
					Peak.SetTopic(data.Topic);
				}
			});

			OpenLinkCommand = new RelayCommand<ResourceLink>(link => navigation.ShowUrl(link.Href.ToString()), true);

			// Cases are fetched in pages of 20 from the article's cases link.
			Cases = InfiniteCollection.PagedEx((options, ct) => Article != null
					? api.Cases.List(Article.CasesLink.Href.ToString(), options, ct)
					: Task.FromResult(BusinessLogic.Common.TakeResult.Empty<CaseBrief>()),
				chunkSize: 20);

			SelfProgress = new SelfProgressModel(
				new StandardProgressValueIterator(),
				async (value, ct) => {
					// After the save succeeds, a ProgressChanged event carrying the post id, PMID
					// and new value is broadcast.
					await masteryService.Save(int.Parse(this.Article.Id), ItemType.Evidence, value, ct);

					EventManager.Instance.Send(new ProgressChanged
					{
						PostId = int.Parse(Article.Id),
						PmId = Article.PMID,
						Progress = value
					});
				}) {
				// Without the self-mastery permission the model is marked disabled, and the
				// handler below then skips auto-advancing progress.
				Disabled = !UserHasPermission(UserPermission.ViewEvidenceSelfMasteryStatus),
				DisableReason = "Article Mastery Tracking is not enabled under your account."
			};

			// A remote call is made only once Article is loaded; before that, changing the value
			// reaches no service.
			IsTagged = new RemoteProperty<bool>(async (isTagged, ct) => {
				if (Article != null)
				{
					var input = Article.Id;
					await contentService.SetTag(ItemType.Evidence, input, isTagged, ct);
				}
			}) { WarnOnError = true };

			Peak = peak;
		}

		public void Initialize(Params parameters)
		{
			link = parameters;
			Title = link.Title;
			MessengerChannelToken = link.MessengerChannelToken;
			// This must follow the assignment of link, because the NoteId setter also writes into
			// link.
			NoteId = parameters.NoteId;

			var target = new ContentLink
			{
				Id = link.Id,
				Type = ItemType.Article
			};

			// The comment thread is read-only without the PostComments permission, and its
			// subthread titles always show the view model's current Title.
			CommentsPopup = new CommentsPopupViewModel
			{
				Target = target,
				Thread = _threads.CreateFor(
					Tenant.Current,
					target,
					new ICommentThreadFactory.ThreadOptions {
						Readonly = !UserHasPermission(UserPermission.PostComments),
						SubthreadTitleFor = (_) => Title
					},
					Scope
				)
			};

			Scope.Add(CommentsPopup.Thread);
		}

		public void Initialize(object parameters)
			=> Initialize((Params)parameters);

		public string Title
		{
			get => title;
			set => SetAndRaiseIfChanged(ref title, value);
		}

		public string MessengerChannelToken { get; private set; }

		public int NoteId
		{
			get => _noteId;
			set
			{
				// Keeps the parameter object's NoteId in step; calling it before Initialize would
				// hit a null link.
				_noteId = link.NoteId = value;
			}
		}

		public TopicLink TopicLink
		{
			get => topicLink;
			set => SetAndRaiseIfChanged(ref topicLink, value);
		}

		public IAsyncOperation Load { get; }

		public ArticleItem Article
		{
			get => article;
			set => SetAndRaiseIfChanged(ref article, value);
		}

		public EvidenceFootprint EFootprint
		{
			get => eFootprint;
			set => SetAndRaiseIfChanged(ref eFootprint, value);
		}

		public ICommand OpenLinkCommand { get; }

		public InfiniteCollectionEx<CaseBrief> Cases { get; }

		/// <summary>
		/// Valid only after Initialize, since CommentsPopup is null until then.
		/// </summary>
		public CommentCount CommentsTotal => CommentsPopup.Thread.Total;

		public CommentsPopupViewModel CommentsPopup { get; private set; }

		public SelfProgressModel SelfProgress { get; }

		public RemoteProperty<bool> IsTagged { get; }

		public PassPeakModel Peak { get; }

		public PollCollectionViewModel Polls { get; private set; }

		public PollViewModel EvidencePoll { get; private set; }

		public VotingInfo VotingInfo { get; private set; }

		public QuestionsSet Questions { get; private set; }

		public NotesCollection NoteSet { get; }

		protected override void OnStart()
		{
			// Loading is triggered only while no article has been loaded yet, whereas pass-peak
			// monitoring starts on every start.
			if (Article == null)
				Load.ExecuteIfNotRunning();

			Peak.StartMonitoring();
		}

		protected override void OnStop()
		{
			Peak.FinishMonitoring();
		}

		private void NoteSet_NoteReinforced(object sender, NotesCollection.NoteArgs e)
		{
			// A reinforced note sends the same participant message as a newly added note or
			// highlight.
			_messenger.Send(new HighlightAddedOnSelfMasteryParticipantMessage
			{
				ParticipantId = Convert.ToInt32(link.Id)
			}, MessengerChannelToken);
		}

		private void NoteSet_NoteCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Only additions matter here; removals, moves, replacements and resets are ignored.
			if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				return;
			}

			_messenger.Send(new HighlightAddedOnSelfMasteryParticipantMessage
			{
				ParticipantId = Convert.ToInt32(link.Id)
			}, MessengerChannelToken);

			// Each addition moves progress one step forward while the value is below 20 and
			// tracking is enabled; once it reaches 20 or more, additions leave it unchanged.
			if (!this.SelfProgress.Disabled && this.SelfProgress.Value < 20)
			{
				this.SelfProgress.Next.Execute();
			}
		}
		
		public Screen GetScreenInfo() => new() { Name = "Article" };

		/// <summary>
		/// Payload sent through EventManager after a self-progress save.
		/// </summary>
		public sealed class ProgressChanged
		{
			public int PostId { get; set; }

			public string PmId { get; set; }

			public int Progress { get; set; }
		}

		/// <summary>
		/// Contains parameters for <see cref="ArticleViewModel"/>.
		/// </summary>
		public class Params
		{
			/// <summary>
			/// Gets or sets the Article Identifier.
			/// </summary>
			public string Id { get; set; }

			/// <summary>
			/// Gets or sets the Article Title.
			/// </summary>
			public string Title { get; set; }

			/// <summary>
			/// Gets or sets the Messenger Channel Token.
			/// </summary>
			public string MessengerChannelToken { get; set; }
			/// <summary>
			/// -1 is the default, and Create leaves it at that value.
			/// </summary>
			public int NoteId { get; set; } = -1;

			/// <summary>
			/// Creates a new instance of <see cref="Params"/> from <see cref="ObjectLink"/>.
			/// </summary>
			/// <param name="link">The <see cref="ObjectLink"/> to create from.</param>
			/// <param name="messengerChannelToken">The messenger channel token.</param>
			/// <returns>The new instance of <see cref="Params"/>.</returns>
			public static Params Create(ObjectLink link, string messengerChannelToken) => new() { Id = link.Id, Title = link.Title, MessengerChannelToken = messengerChannelToken };
		}

		public enum Tab
		{
			None,
			Comments,
			Cases,
			Polls,
			Questions
		}
	}
}
