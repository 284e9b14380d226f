/*
 * Drives a single topic screen. Initialize receives the topic link and startup options. LoadTopic
 * then either fetches the topic online or rebuilds a reduced copy from downloaded files when there
 * is no internet, and afterwards opens the requested tab. Around the loaded topic it keeps paged
 * lists of linked cases, videos and technique guides, image galleries, notes, self-progress,
 * tagging, comments, flashcards and a content filter, while lifecycle hooks register flashcard
 * messages and start or stop monitoring. Initialize must run before LoadTopic and before any paged
 * fetch, because they all read TopicLink.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.OfflineContent;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.BusinessLogic.Videos;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.OfflineContent;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Network;
using Nornetix.Core.Presentation.Common.OfflineContent;
using Nornetix.Core.Presentation.Common.Preferences;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.Media;
using Nornetix.Core.Presentation.Notes;
using Nornetix.Core.Presentation.PassPeak;
using Nornetix.Core.Presentation.Podcasts;
using Nornetix.Core.Presentation.TechniqueGuide;
using Microsoft.Maui.Networking;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Newtonsoft.Json;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.ComponentModel;

namespace Nornetix.Core.Presentation.Topics
{
    /// <summary>
    /// Implements IHasInitializer so navigation can hand over a Params object; most state is built
    /// in the constructor, filled by Initialize and then by the load path.
    /// </summary>
    public class TopicViewModel : ViewModel, IHasInitializer<TopicViewModel.Params>
    {
        /// <summary>
        /// Raised only from the ActiveTab setter, and only when the value really changes, just
        /// before PropertyChanged.
        /// </summary>
        public event EventHandler ActiveTabChanged;

        /// <summary>
        /// Navigation arguments for this screen; GetParameters builds one without Tab or BulletId.
        /// </summary>
        public class Params
        {
            /// <summary>
            /// Defaults to -1, the same default GetParameters uses; Initialize copies it into
            /// NoteId.
            /// </summary>
            public int NoteId { get; set; } = -1;

            public ObjectLink Link { get; set; }
            public int? TargetQuestionIdentifier { get; set; }
            public string BulletId { get; set; } = null;
            /// <summary>
            /// When null, RunLoadTopic opens TopicTab.None once loading finishes.
            /// </summary>
            public TopicTab? Tab { get; set; }
        }

        private readonly IMessenger _messenger;
        private readonly INavigationService _navigation;
        private readonly IAlertPresenter _alerts;
        private readonly IApiService _api;
        private readonly ITopicsService _topicsService;
        private readonly IContentService _contentService;
        private readonly ICommentThreadFactory _threads;
        private readonly ICurrentUserSettings _userSettings;
        private readonly ILinkNavigation _linkNavigation;
        private readonly IInternetConnectionMonitor internetConnectionMonitor;
        /// <summary>
        /// Keyed by TopicLink.Id and holding at most one entry, because
        /// SubscribeInternetConnectionMonitor only adds while the dictionary is empty.
        /// </summary>
        private readonly Dictionary<string, IDisposable> subscriptions = new Dictionary<string, IDisposable>();
        private readonly BaseOfflineContentDirectories offlineContentDirectories;

        /// <summary>
        /// Written only through the ActiveTab setter so that change notifications stay consistent.
        /// </summary>
        private TopicTab _activeTab;
        private MessageReceiver<TopicCardSavedMessage> _cardSavedReceiver;
        private MessageReceiver<TopicCardDeletedMessage> _cardDeletedReceiver;
        /// <summary>
        /// Stored by Initialize but applied only after a load completes, so the tab never opens
        /// over an unloaded topic.
        /// </summary>
        private TopicTab? startupTab;

        #region IHasInitializer

        public ObjectLink TopicLink { get; private set; }
        public int? TargetQuestionIdentifier { get; private set; }
        public int NoteId { get; set; }
        public string BulletId { get; set; } = null;

        #endregion

        public TopicPassPeakModel PassPeak { get; private set; }

        public NotesCollection NoteSet { get; private set; }

        /// <summary>
        /// Invoked by HandleMessage only for messages about the current topic, after PassPeak has
        /// been refreshed.
        /// </summary>
        public Action<TopicCard> AfterTopicCardSaved { get; set; }

        /// <summary>
        /// Receives the deleted card id; called only when the message's topic matches TopicLink.
        /// </summary>
        public Action<int> AfterTopicCardDelete { get; set; }

        public BaseOfflineContentDirectories OfflineContentDirectories => offlineContentDirectories;

        public IInternetConnectionMonitor InternetConnectionMonitor => internetConnectionMonitor;

        #region Constructor

        /// <summary>
        /// Builds collections and models whose fetch and save delegates read TopicLink lazily, so
        /// they can exist before Initialize sets the link. The video, mastery, technique guide and
        /// PassPeak services are only captured in those lambdas, not kept in fields.
        /// </summary>
        public TopicViewModel(
            IMessenger messenger,
            IApiService api,
            ITopicsService topicsService,
            IVideoService videoService,
            IContentService contentService,
            ISelfMasteryService masteryService,
            INavigationService navigation,
            IAlertPresenter alerts,
            ITechniqueGuideService tgService,
            IPassPeakService peakservice,
            TopicPassPeakModel passPeak,
            BusinessLogic.TopicNotes.TopicNotesService.Interface.ITopicNotesService topicNotesService,
            IRemoteDocuments documents,
            ICommentThreadFactory threads,
            IInternetConnectionMonitor internetConnectionMonitor,
            BaseOfflineContentDirectories offlineContentDirectories,
            IMediaPlayer mediaPlayer,
            IPodcastPlaybackContext playbackContext,
            ICurrentUserSettings userSettings, ILinkNavigation linkNavigation)
        {
            _messenger = messenger;
            _api = api;
            _navigation = navigation;
            _alerts = alerts;
            _topicsService = topicsService;
            _contentService = contentService;
            _threads = threads;
            _userSettings = userSettings;
            _linkNavigation = linkNavigation;
            this.internetConnectionMonitor = internetConnectionMonitor;
            this.offlineContentDirectories = offlineContentDirectories;

            // Flashcards
            showCards = _userSettings.Settings.CurrentShowFlashcardState;
            // Mirrors the shared flashcard setting into ShowCards on the UI scheduler. A repeated
            // notification with an equal value stops at the setter's equality check. The
            // subscription is tied to Scope.
            _userSettings.Settings.ShowFlashcardStateChanged
                .ObserveOn(Schedulers.UI)
                .Subscribe(result => ShowCards = result,
                    e => ExceptionHandler.Handle(e, false))
                .InScopeOf(Scope);

            // Created empty; DoLoadTopic fills it with the topic's notes when the user has note
            // permission.
            NoteSet = new NotesCollection(new TopicNotesEngine(topicNotesService), Lifecyle, alerts, documents);

            // Pages of 20 items. Totals come later from the loaded topic through SetTotal, and the
            // topic id is read at fetch time, not at construction.
            LinkedCases = InfiniteCollection.PagedEx<CaseBrief>(
                (options, ct) => _topicsService.GetCases(TopicLink.Id, options, ct), 20);

            LinkedVideos = InfiniteCollection.PagedEx<VideoBrief>(
                (options, ct) => videoService.GetTopicVideos(TopicLink.Id, options, ct), 20);

            // Wrapped as an active object so OnStart and OnStop can start and stop it; the total
            // is set on the wrapped Original collection.
            LinkedTechniqueGuides = InfiniteCollection.PagedEx<TechniqueGuideBriefModel>(
                (options, ct) => GetTopicTechniqueGuides(options, ct), 20)
                .AsActiveObject();

            // Filled from the topic during either load path.
            PrimaryImages = new MediaCollection();
            // Filled only when the view calls LoadEmbeddedImages.
            EmbeddedImages = new MediaCollection();

            // Commands
            LoadTopic = new AsyncOperation(RunLoadTopic);

            // The injected model is configured in Initialize and refreshed whenever a matching
            // flashcard message arrives.
            PassPeak = passPeak;

            // Progress
            SelfProgress = new SelfProgressModel(new StandardProgressValueIterator(),
                (value, ct) => masteryService.Save(int.Parse(TopicLink.Id), ItemType.Topic, value, ct))
            {
                // Permission is evaluated once, at construction. The save delegate parses
                // TopicLink.Id with int.Parse, so ids must be numeric when a value is saved.
                Disabled = !UserHasPermission(UserPermission.TopicsSelfTracking),
                DisableReason = "Topics Mastery Tracking is not enabled under your account.",
            };

            // Setting the tag goes to the content service only with internet access. Otherwise the
            // not-available screen is shown and the method returns without a remote call, and
            // WarnOnError surfaces failures of the remote call.
            IsTagged = new RemoteProperty<bool>(async (isTagged, ct) =>
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await ShowNotAvailableFeatureAlertAsync();
                    return;
                }

                await contentService.SetTag(ItemType.Topic, TopicLink.Id, isTagged, ct);
            })
            {
                WarnOnError = true,
            };

            // Shares this view model's lifecycle; DoLoadTopic tells it which podcast to show.
            PodcastButton = new PodcastButton(api, mediaPlayer, playbackContext) { Lifecyle = Lifecyle };
            NotesButton = new NotesButton();

            // Notes
            NoteSet.Notes
                .ObserveProperty(notes => notes.Count, true)
                .Subscribe(count =>
                {
                    // The count arrives from the observed Notes.Count, including its current value
                    // at subscription.
                    NotesButton.Title = count.ToString();
                    // For example, 3 notes with note permission give title "3" and a visible
                    // button, while 0 notes hide it regardless of permission.
                    NotesButton.Visible = UserHasPermission(UserPermission.NoteSystem) && count > 0;
                });

            // Fetches related guides for this topic and converts each brief into a
            // TechniqueGuideBriefModel through ConvertTakeResult, which keeps the paging result
            // around the mapped items.
            async Task<TakeResult<TechniqueGuideBriefModel>> GetTopicTechniqueGuides(TakeOptions options, CancellationToken ct)
            {
                var result = await tgService.GetRelatedTechniqueGuides(options, TopicLink.Id, ItemType.Topic, ct);

                return TakeResult.ConvertTakeResult(result,
                    tg => new TechniqueGuideBriefModel(peakservice, topicsService, tgService).Init(tg));
            }
        }

        #endregion

        #region ViewModel implementation

        /// <summary>
        /// Registers both flashcard receivers when the view model starts up; the receivers are kept
        /// in fields alongside the registration.
        /// </summary>
        protected override void OnStartup()
        {
            _cardSavedReceiver = new MessageReceiver<TopicCardSavedMessage>(this, HandleMessage);
            _messenger.Register(_cardSavedReceiver);

            _cardDeletedReceiver = new MessageReceiver<TopicCardDeletedMessage>(this, HandleDeletedMessage);
            _messenger.Register(_cardDeletedReceiver);
        }

        private void HandleMessage(TopicCardSavedMessage message)
        {
            // The message carries an int id while TopicLink.Id is a string, so it is converted
            // before comparing. Messages for other topics are ignored.
            if (message.TopicId == Convert.ToInt32(TopicLink.Id))
            {
                PassPeak.SetTopic(TopicLink);
                AfterTopicCardSaved?.Invoke(message.TopicCard);
            }
        }

        private void HandleDeletedMessage(TopicCardDeletedMessage message)
        {
            // Same topic match as for saves; on a match PassPeak is refreshed before the delete
            // callback gets the card id.
            if (message.TopicId == Convert.ToInt32(TopicLink.Id))
            {
                PassPeak.SetTopic(TopicLink);
                AfterTopicCardDelete?.Invoke(message.CardId);
            }
        }

        /// <summary>
        /// An awaitable wrapper so the IsTagged delegate can await it; the alert itself is
        /// presented synchronously.
        /// </summary>
        private async Task ShowNotAvailableFeatureAlertAsync()
        {
            ShowNotAvailableFeatureAlert();

            await Task.CompletedTask;
        }

        /// <summary>
        /// The untyped entry point casts, so anything other than Params throws
        /// InvalidCastException.
        /// </summary>
        public void Initialize(object parameters) => Initialize((Params)parameters);

        /// <summary>
        /// Copies the navigation arguments, then creates the comments popup and the questions
        /// model. DoLoadTopic later uses both, so this must run first.
        /// </summary>
        public void Initialize(Params parameters)
        {
            startupTab = parameters.Tab;
            var link = parameters.Link;
            TopicLink = link;
            TargetQuestionIdentifier = parameters.TargetQuestionIdentifier;
            NoteId = parameters.NoteId;
            this.BulletId = parameters.BulletId;

            var contentLink = new ContentLink
            {
                Id = link.Id,
                Type = ItemType.Topic
            };

            // The thread is read-only without PostComments permission, and Close clears the active
            // tab instead of navigating away.
            CommentsPopup = new CommentsPopupViewModel
            {
                Target = contentLink,
                Thread = _threads.CreateFor(Tenant.Current, contentLink, new ICommentThreadFactory.ThreadOptions
                {
                    Readonly = !UserHasPermission(UserPermission.PostComments),
                }, Scope),
                Close = new RelayCommand(() => ActiveTab = TopicTab.None),
            };

            // Adding the thread to Scope ties its lifetime to this view model.
            Scope.Add(CommentsPopup.Thread);

            Questions = new TopicQuestionsViewModel(link);

            // The embedded PassPeak section hides its own title here and is pointed at the current
            // topic.
            PassPeak.HasTitle = false;
            PassPeak.SetTopic(link);
        }

        public IAsyncOperation LoadTopic { get; }

        public PodcastButton PodcastButton { get; private set; }

        public NotesButton NotesButton { get; private set; }

        /// <summary>
        /// Checks whether the current topic id appears among the offline topic map's ids, using
        /// string equality.
        /// </summary>
        public bool HasOfflineContent()
        {
            return _topicsService
                .GetOfflineTopicMap()
                .Select(t => t.Id)
                .Contains(TopicLink.Id);
        }

        /// <summary>
        /// The online or offline path is chosen once, from Connectivity at call time. If the chosen
        /// load throws, the startup tab is never applied.
        /// </summary>
        private async Task RunLoadTopic(CancellationToken ct)
        {
            await (Connectivity.NetworkAccess == NetworkAccess.Internet
                ? DoLoadTopic(ct)
                : DoLoadOfflineTopic(ct));

            ActiveTab = startupTab ?? TopicTab.None;
        }

        /// <summary>
        /// Reads a downloaded topic from disk and throws ServiceException when the offline manager
        /// has no record of it. Images live under TopicsStorageDirectory, then "Topic_" plus the id
        /// (for id "42", "Topic_42"), then ImagesDirectory.
        /// </summary>
        private async Task DoLoadOfflineTopic(CancellationToken ct)
        {
            var offlineTopicsManager = ObjectFactory.Instance.Get<IOfflineTopicsManager>();
            var offlineTopicInfo = await offlineTopicsManager.FindById(this.TopicLink.Id);
            if (offlineTopicInfo == null)
            {
                throw new ServiceException("Topic files not found.");
            }

            var directoryPath = Path.Combine(
                offlineContentDirectories.TopicsStorageDirectory,
                $"Topic_{TopicLink.Id}",
                offlineContentDirectories.ImagesDirectory);
            // Lists every file in the images folder; the JSON metadata read next decides which of
            // them are primary.
            var imagePaths = Directory.GetFiles(directoryPath);

            var readText = File.ReadAllText(
                Path.Combine(directoryPath, offlineContentDirectories.ImagesInfoJson),
                System.Text.Encoding.UTF8);
            var imageInfo = JsonConvert.DeserializeObject<List<ImageMetaData>>(readText);
            // Takes only the file names of the primary image URLs, so metadata and local files are
            // matched by name alone.
            var primaryImages = imageInfo.Where(m => m.IsPrimary).Select(p => Path.GetFileName(p.Url));
            // For example, a primary URL ending in "b.jpg" keeps the local file
            // ".../Images/b.jpg", while local files without a primary entry are dropped.
            var imagesToDisplay = imagePaths.Where(image => primaryImages.Contains(Path.GetFileName(image)));


            // IsOffline makes NotesEnabled and FlashcardsEnabled false for this topic, and the
            // format is taken from the offline record.
            Topic = new Topic(
                TopicLink.Id,
                TopicLink.Title,
                null)
            {
                IsOffline = true,
                PrimaryImages = imagesToDisplay
                    .Select(img => new LinkedImage
                    {
                        Url = img,
                    })
                    .ToArray(),
                Format = offlineTopicInfo.Format
            };

            // Offline LinkedImage entries only set Url, so the "Description" property here carries
            // whatever default Title has.
            PrimaryImages.SetItems(Topic.PrimaryImages.Select(x => new MediaItem
            {
                Type = MediaItemType.Image,
                Url = x.Url,
            }.SetProperty("Description", x.Title)));

            // The file reads above are synchronous; this await only keeps the method's async Task
            // shape.
            await Task.CompletedTask;
        }

        /// <summary>
        /// Calls the API with CancellationToken.None, stores the list in TopicCards and returns
        /// that same list.
        /// </summary>
        public async Task<List<TopicCard>> GetTopicCards()
        {
            TopicCards = await _api.Cards.GetTopicCards(Tenant.Current.Id, Convert.ToInt32(TopicLink.Id), CancellationToken.None);

            return TopicCards;
        }

        /// <summary>
        /// Loads the topic first, then starts the attribute, breakdown and settings requests
        /// without awaiting them, so UI state can be filled while they run.
        /// </summary>
        private async Task DoLoadTopic(CancellationToken ct)
        {
            var topic = await _topicsService.LoadTopic(TopicLink.Id, ct);

            var attributesTask = _contentService.GetAttibutes(ItemType.Topic, TopicLink.Id, ct);

            // A filter needs both URLs. Otherwise both tasks stay null and are never awaited,
            // because they are only used inside the hasFilter branch.
            var hasFilter = topic.BulletsBreakdownUrl != null && topic.ContentSettingsUrl != null;
            var breakdownTask = hasFilter ? _api.Misc.GetContentBreakdown(topic.BulletsBreakdownUrl.ToString(), ct) : null;
            var settingsTask = hasFilter ? _api.Misc.GetContentSettings(topic.ContentSettingsUrl.ToString(), ct) : null;

            // Without note permission the set is replaced with an empty array rather than the
            // topic's notes.
            NoteSet.Set(!UserHasPermission(UserPermission.NoteSystem)
                ? Array.Empty<NoteContainer>()
                : topic.TopicNotes
                    .Select(n => CreateNoteContainer(topic, n)));


            // Topic is assigned before the totals, which are read from it.
            Topic = topic;
            LinkedCases.SetTotal(Topic.CasesCount);
            LinkedVideos.SetTotal(Topic.VideosCount);
            LinkedTechniqueGuides.Original.SetTotal(Topic.TechniquesCount);

            PrimaryImages.SetItems(Topic.PrimaryImages.Select(x => new MediaItem
            {
                Type = MediaItemType.Image,
                Url = x.Url,
            }.SetProperty("Description", x.Title)));

            // Don't hold up main display waiting for these
            CommentsPopup.Thread.Warmup();

            // Questions already exists from Initialize; only its links come from the loaded topic.
            Questions.Links = topic.Questions;

            // Marketing topics disable PassPeak, and the podcast item stays visible only when the
            // topic has at least one podcast.
            PassPeak.Enabled = !topic.IsMarketingTopic;
            PassPeak.KeepItemVisible(ItemType.Podcast, Topic.PodcastsCount > 0);

            // Awaited only after the UI state above is set; missing progress becomes 0 and a
            // missing tag becomes false.
            var attrs = await attributesTask;

            SelfProgress.SetValue(attrs.Progress ?? 0);
            IsTagged.SetValue(attrs.IsTagged ?? false);

            // The primary podcast may be absent, in which case a null id is passed.
            PodcastButton.SetPodcast(Tenant.Current.Id, topic.PrimaryPodcast?.Id);

            // Filter is assigned only here, so a topic without both URLs leaves it unset by this
            // load.
            if (hasFilter)
            {
                var breakdown = await breakdownTask;

                var bulletsFilter = new BreakdownFilter(ProgressColors.Topic);
                bulletsFilter.Set(breakdown);
                // All content is selected after the breakdown is applied, so the filter starts
                // with nothing excluded.
                bulletsFilter.SelectAllContent();

                var settings = await settingsTask;

                var contentTableModel = new ContentTableModel(_api, topic.ContentStatsUrl,
                    settings.ImportanceLevels, settings.ComplexityLevels);

                // The table model is built from the settings' importance and complexity levels and
                // then has the settings applied.
                contentTableModel.Apply(settings);

                Filter = new TopicFilterModel(bulletsFilter, contentTableModel);
            }
        }

        /// <summary>
        /// Casts the note to the concrete TopicNote model, which throws for other implementations.
        /// A speciality and title path is attached only when IsNote is true, so null or false skip
        /// it.
        /// </summary>
        public static TopicNoteContainer CreateNoteContainer(Topic topic, ITopicNote note)
        {
            var container = new TopicNoteContainer((BusinessLogic.Topics.Models.TopicNote)note);
            if (note.IsNote == true)
            {
                container.WithPath(topic.Speciality, topic.Title, string.Empty);
            }

            return container;
        }

        public Topic Topic { get; private set; }

        public InfiniteCollectionEx<CaseBrief> LinkedCases { get; }

        public InfiniteCollectionEx<VideoBrief> LinkedVideos { get; }

        public ActiveInfiniteCollectionExWrapper<TechniqueGuideBriefModel> LinkedTechniqueGuides { get; }

        public MediaCollection PrimaryImages { get; }

        public MediaCollection EmbeddedImages { get; }

        public TopicQuestionsViewModel Questions { get; private set; }

        public CommentCount CommentsTotal => CommentsPopup.Thread.Total;

        public CommentsPopupViewModel CommentsPopup { get; private set; }

        public SelfProgressModel SelfProgress { get; }

        public RemoteProperty<bool> IsTagged { get; }

        /// <summary>
        /// Active tab.
        /// TopicTab.None means no tab is now active.
        /// </summary>
        public TopicTab ActiveTab
        {
            get => _activeTab;
            set
            {
                // An equal value causes neither the event nor PropertyChanged.
                if (_activeTab != value)
                {
                    _activeTab = value;
                    ActiveTabChanged?.Invoke(this, EventArgs.Empty);
                    OnPropertyChanged(nameof(ActiveTab));
                }
            }
        }

        /// <summary>
        /// With permission and no topic loaded yet this is true, since a null Topic gives null,
        /// which is not true; an offline topic makes it false.
        /// </summary>
        public bool NotesEnabled =>
            UserHasPermission(UserPermission.NoteSystem) &&
            Topic?.IsOffline != true;

        public TopicFilterModel Filter { get; private set; }

        public bool CanUseOfflineTopics
        {
            get { return UserHasPermission(UserPermission.ManageOfflineTopics); }
        }

        private bool showCards;

        /// <summary>
        /// Changes are written back to the shared user setting, which the constructor's
        /// subscription also observes.
        /// </summary>
        public bool ShowCards
        {
            get => showCards;
            set
            {
                if (showCards != value)
                {
                    showCards = value;
                    _userSettings.Settings.CurrentShowFlashcardState = value;
                    OnPropertyChanged(nameof(ShowCards));
                }
            }
        }

        /// <summary>
        /// When Topic is null the IsOffline comparison is false, so evaluation stops before
        /// Topic.Format is read.
        /// </summary>
        public bool FlashcardsEnabled =>
            ShowCards &&
            Topic?.IsOffline == false &&
            Topic.Format == TopicFormat.Flash;

        public List<TopicCard> TopicCards { get; private set; }

        #endregion

        #region Actions
        /// <summary>
        /// Starts PassPeak monitoring and technique-guide updates each time the view starts.
        /// </summary>
        protected override void OnStart()
        {
            PassPeak.StartMonitoring();
            LinkedTechniqueGuides.Start();
        }

        /// <summary>
        /// Besides stopping monitoring, this disposes any connection subscription made through
        /// SubscribeInternetConnectionMonitor.
        /// </summary>
        protected override void OnStop()
        {
            UnsubscribeInternetConnectionMonitor();
            PassPeak.FinishMonitoring();
            LinkedTechniqueGuides.Stop();
        }

        /// <summary>
        /// The view supplies descriptors found in the topic body; each becomes an image item with
        /// its title kept as Description.
        /// </summary>
        public void LoadEmbeddedImages(ImageDescriptor[] images)
        {
            EmbeddedImages.SetItems(images.Select(x => new MediaItem
            {
                Type = MediaItemType.Image,
                Url = x.Url,
            }.SetProperty("Description", x.Title)));
        }

        /// <summary>
        /// The index is set before the tab opens, so the gallery shows the chosen image as soon as
        /// it appears.
        /// </summary>
        public void ShowPrimaryImageAt(int index)
        {
            PrimaryImages.Current.Value = index;
            ActiveTab = TopicTab.PrimaryImages;
        }

        public void ShowEmbeddedImageAt(int index)
        {
            EmbeddedImages.Current.Value = index;
            ActiveTab = TopicTab.EmbeddedImages;
        }

        public void ShowEmbeddedVideo(string id)
        {
            _navigation.ShowVideo(new ObjectLink(id));
        }

        public void ShowTopic(string id)
        {
            _navigation.ShowTopic(new ObjectLink(id));
        }

        /// <summary>
        /// The id is ignored; only the coming-soon message is shown.
        /// </summary>
        public void ShowEFootprint(string id)
        {
            NotifyFeatureIsCommingSoon();
        }

        public void ShowArticle(string pmid)
        {
            _navigation.ShowPubmedArticle(pmid);
        }

        public void ShowCase(string id)
        {
            _navigation.ShowCase(new ObjectLink
            {
                Id = id,
            });
        }

        public void ShowPoll(int pollId)
        {
            _navigation.Push<PollRedirectViewModel>(new ObjectLink(pollId));
        }

        /// <summary>
        /// Expects six positional values from the view, in this order; a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void ShowAddFlashcard(string[] parameters)
        {
            _navigation.Present<CreateTopicFlashCardViewModel>(new CreateTopicFlashCardViewModel.Params
            {
                TopicLink = TopicLink,
                BulletId = parameters[0],
                BulletHtml = parameters[1],
                BulletName = parameters[2],
                SectionName = parameters[3],
                TableBulletId = parameters[4],
                ParentTableBulletId = parameters[5],
            });
        }

        public void OpenLink(string url)
        {
            _linkNavigation.OpenLink(url);
        }

        public void NotifyFeatureIsCommingSoon()
        {
            _alerts.ShowMessage(Localizer.Localize("Feature_Is_Comming_Soon"));
        }

        #endregion

        /// <summary>
        /// Builds Params for callers that do not need Tab or BulletId, which stay null.
        /// </summary>
        public static Params GetParameters(
            ObjectLink link,
            int? targetQuestion = null,
            int noteId = -1) => new Params
            {
                Link = link,
                TargetQuestionIdentifier = targetQuestion,
                NoteId = noteId,
            };

        /// <summary>
        /// Executes the action if connection is available.
        /// or show feature not available in offline mode.
        /// </summary>
        public void ExecuteIfAvailableInOffline(Action action)
        {
            // Reads the injected monitor's state, whereas the load and tab checks read
            // Connectivity directly.
            if (InternetConnectionMonitor.CurrentState != NetworkAccess.Internet)
            {
                ShowNotAvailableFeatureAlert();
                return;
            }

            action?.Invoke();
        }

        /// <summary>
        /// Only the first subscription is kept; later calls while one exists are ignored, even with
        /// a different callback. The key reads TopicLink, so Initialize must have run.
        /// </summary>
        public void SubscribeInternetConnectionMonitor(
            Action<NetworkAccess> onInternetConnectionChanged)
        {
            if (!subscriptions.Any())
            {
                subscriptions.Add(
                    TopicLink.Id,
                    internetConnectionMonitor.Changed
                        .ObserveOn(Schedulers.UI)
                        .Subscribe(onInternetConnectionChanged));
            }
        }

        /// <summary>
        /// Disposes every stored subscription and empties the dictionary; with nothing stored it
        /// only clears an empty dictionary.
        /// </summary>
        public void UnsubscribeInternetConnectionMonitor()
        {
            if (subscriptions.Any())
            {
                foreach (var subscription in subscriptions)
                {
                    subscription.Value.Dispose();
                }
            }

            subscriptions.Clear();
        }

        public void ShowNotAvailableFeatureAlert()
        {
            _navigation.Present<FeatureNotAvailableModel>();
        }

        /// <summary>
        /// Unlike setting ActiveTab directly, this enforces the offline restriction; a blocked tab
        /// leaves the current one unchanged.
        /// </summary>
        public void OpenTab(TopicTab tab)
        {
            // Disable any tab except Comments and About for the offline mode
            if (tab != TopicTab.None
                && tab != TopicTab.Comments
                && tab != TopicTab.About
                && Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                ShowNotAvailableFeatureAlert();
            }
            else
            {
                ActiveTab = tab;
            }
        }
    }
}
