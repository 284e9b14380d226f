/*
 * Presents one case screen: the loaded case, its media, linked videos, polls, related evidence,
 * self progress, tag state and two comment views, plus the commands that switch between tabs. An
 * Initialize overload must run before the view starts, because it creates the tab container, media
 * collection, polls, video pager and comment threads that LoadCase later fills. OnStart runs Load
 * when no case is held. LoadCase fetches the case and its attributes, pushes counts and items into
 * those parts, then raises Loaded and property-change notifications. Media items are built from
 * the case layout and cached by id, and the comment filter selector changes the shared thread
 * source and refreshes both threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.PermissionManagerModels;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Evidence;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.PassPeak;
using Nornetix.Core.Presentation.Polls;
using Nornetix.Core.Presentation.Topics;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.AsyncHelpers;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Newtonsoft.Json;

namespace Nornetix.Core.Presentation.Cases
{
    public class CaseViewModel : ReactiveViewModel, IHasInitializer<ObjectLink>, IHasInitializer<CaseViewModel.Parameters>, ICompositeTrackable
    {
        private readonly ICasesService _service;
        private readonly ISelfMasteryService _selfMasteryService;
        private readonly IContentService _contentService;
        private readonly IApiService _api;
        private readonly ICommentInputFormFactory commentInputFormFactory;
        private readonly ITenantProvider tenantProvider;
        private readonly IUserPermissionManager userPermissionManager;
        private readonly ICommentThreadFactory commentThreadFactory;

        /// <summary>
        /// Caches keyed by image or video id, filled on first request by GetImageMediaItem and
        /// GetVideoMediaItem, so every later request for the same id gets back the instance created
        /// first.
        /// </summary>
        private readonly IDictionary<string, MediaItem> _imageItems = new Dictionary<String, MediaItem>();
        private readonly IDictionary<string, MediaItem> _videoItems = new Dictionary<String, MediaItem>();
        /// <summary>
        /// Set only from Parameters.IsOwnedByCurrentUser; when true, LoadCase makes the case
        /// editable without comparing the author to the session user.
        /// </summary>
        private bool definitelyOwner = false;

        /// <summary>
        /// A poll to open after loading; OnStart clears it once the poll has been selected, so a
        /// later start does not open it again.
        /// </summary>
        private ObjectLink pollLink;

        /// <summary>
        /// Starts read-only; LoadCase only ever sets it to false and nothing here sets it back to
        /// true.
        /// </summary>
        public IValueContainer<bool> ReadOnly { get; private set; }
            = new SimpleValueContainer<bool>(true);

        public CaseViewModel(
            ICasesService service,
            ISelfMasteryService selfMasteryService,
            IContentService contentService,
            PassPeakModel passPeak,
            IApiService api,
            INavigationService navigation,
            ICommentInputFormFactory commentInputFormFactory,
            ITenantProvider tenantProvider,
            IUserPermissionManager userPermissionManager,
            ICommentThreadFactory commentThreadFactory)
        {
            _service = service;
            _selfMasteryService = selfMasteryService;
            _contentService = contentService;
            _api = api;
            this.commentInputFormFactory = commentInputFormFactory;
            this.tenantProvider = tenantProvider;
            this.userPermissionManager = userPermissionManager;
            this.commentThreadFactory = commentThreadFactory;

            // Load wraps LoadCase; OnStart runs it and WhenCaseIsLoaded watches its State.
            Load = new AsyncOperation(LoadCase);
            // The button's lambda reads parent.OpenTab only when it executes, so assigning OpenTab
            // a few lines later still works.
            CommentsButton = new CommentsButtonViewModel(this, Scope);
            // Selecting a media item makes it current and switches to the Media tab; it relies on
            // MediaCollection and ActiveTab, which only Initialize creates.
            ShowMediaItem = new RelayCommand<MediaItem>(item =>
            {
                MediaCollection.SetCurrent(item);
                ActiveTab.Value = CaseTab.Media;
            });
            OpenTab = new RelayCommand<CaseTab>(tab => ActiveTab.Value = tab);
            CloseTab = new RelayCommand(() => ActiveTab.Value = CaseTab.None);
            // Edit builds its parameters from Case.Code, so it needs a loaded case.
            Edit = new RelayCommand(() =>
                navigation.Push<PostNewCaseViewModel>(new PostNewCaseViewModel.Parameters
                {
                    Id = new ItemCode(Case.Code).Id
                })
            );

            // Progress starts empty here; LoadCase sets the value from the fetched attributes.
            SelfProgress = new SelfProgressModel(new FixedProgressValueIterator(), null);
            // Writes go to the content service with Link.Id, so they need Initialize to have set
            // Link first.
            IsTagged = new RemoteProperty<bool>(
                    (isTagged, ct) => contentService.SetTag(ItemType.Case, Link.Id, isTagged, ct))
                {WarnOnError = true};
            PassPeak = passPeak;
            // The initial selection is the item whose value equals DefaultFiltering, which is All;
            // the Undefined entry uses -1, a value outside the listed ones.
            CommentsFilter = new SelectFieldViewModel<Localizable<ReferenceTypes>>(x => x.Items.First(i => i.Value == DefaultFiltering))
            {
                Title = "Include:",
                DataSource = new LocalizableEnumDataSource<ReferenceTypes>(
                    new Localizable<ReferenceTypes>(ReferenceTypes.All, "all comments"),
                    new Localizable<ReferenceTypes>(ReferenceTypes.CasesAndPolls, "case and poll comments"),
                    new Localizable<ReferenceTypes>(ReferenceTypes.Evidences, "evidences comments"),
                    new Localizable<ReferenceTypes>(ReferenceTypes.Videos, "videos comments"),
                    new Localizable<ReferenceTypes>(ReferenceTypes.Questions, "questions comments"),
                    new Localizable<ReferenceTypes>(ReferenceTypes.Twitter, "Twitter comments"),
                    new Localizable<ReferenceTypes>(ReferenceTypes.LinkedIn, "LinkedIn comments"),
                    new Localizable<ReferenceTypes>(ReferenceTypes.Facebook, "Facebook comments"),
                    new Localizable<ReferenceTypes>(ReferenceTypes.Instagram, "Instagram comments")
                ) { Undefined = new Localizable<ReferenceTypes>((ReferenceTypes)(-1), "null") },
            };
        }

        public void Initialize(ObjectLink link)
        {
            Link = link;

            // Fresh per-link state; the constructor leaves these unset, so the view cannot be used
            // before Initialize.
            ActiveTab = new SimpleValueContainer<CaseTab>(CaseTab.None);
            MediaCollection = new MediaCollection();
            Polls = new PollCollectionViewModel();
            Polls.Owner = new ContentLink {Type = ItemType.Case, Id = link.Id};
            // Pages of 20 come from the case's videos link; until Case is loaded the pager gets an
            // empty result instead of calling the API.
            LinkedVideos = InfiniteCollection.PagedEx(
                (options, ct) =>
                    Case != null
                        ? _api.Videos.List(Case.VideosLink.Href.ToString(), options, ct)
                        : Task.FromResult(TakeResult.Empty<VideoBrief>()),
                20);

            var link2 = new ContentLink { Id = link.Id, Type = ItemType.Case };
            // As stores this source in the commentThreadSource field, so the filter subscription
            // below can change the filter that the comment threads read.
            var threadSource = new CaseCommentThreadSource(link2, tenantProvider)
            {
                Filter = DefaultFiltering
            }.As<CaseCommentThreadSource>(out commentThreadSource);
            // Comments are read-only for users without PostComments, and subthread titles use
            // Title, which changes from Link.Title to Case.Code after loading.
            CommentThread = commentThreadFactory.CreateFor(threadSource, new CommentThreadDestination(link2), new ICommentThreadFactory.ThreadOptions
            {
                Readonly = !userPermissionManager.HasPermission(UserPermission.PostComments),
                SubthreadTitleFor = _ => Title
            }, Scope);
            Scope.Add(CommentThread);
            // From here on the button text follows the thread's total count.
            CommentsButton.SyncWith(CommentThread);
            CommentInputForm = commentInputFormFactory.Create(Scope);
            // Comments typed in the input form are posted into the main thread.
            CommentInputForm.Connect(CommentThread);
            // The popup gets its own thread over the same source and destination, and closes
            // through CloseTab, which sets the tab back to None.
            CommentsPopup = new CommentsPopupViewModel(Scope)
            {
                Target = link2,
                Thread = commentThreadFactory.CreateFor(commentThreadSource, new CommentThreadDestination(link2), new ICommentThreadFactory.ThreadOptions
                {
                    Readonly = !userPermissionManager.HasPermission(UserPermission.PostComments),
                    SubthreadTitleFor = _ => Title
                }, Scope),
                Close = CloseTab
            };
            Scope.Add(CommentsPopup.Thread);

            // Skip(1) drops the first value, so the threads refresh only when the filter changes
            // after setup; both threads are refreshed because they share the source whose filter
            // was changed.
            CommentsFilter.Value
                .Skip(1)
                .Select(x => x.Value)
                .Subscribe(requestedType =>
                {
                    commentThreadSource.Filter = requestedType;
                    CommentThread.Refresh();
                    CommentsPopup.Thread.Refresh();
                })
                .InScopeOf(Subscriptions);
        }

        /// <summary>
        /// Ownership and poll are stored before delegating, so they are in place when OnStart and
        /// LoadCase read them.
        /// </summary>
        public void Initialize(Parameters parameters)
        {
            definitelyOwner = parameters.IsOwnedByCurrentUser;
            pollLink = parameters.PollLink;
            Initialize(parameters.Link);
        }

        /// <summary>
        /// Untyped entry point; anything that is neither an ObjectLink nor Parameters is ignored.
        /// </summary>
        public void Initialize(object parameters)
        {
            if (parameters is ObjectLink link)
            {
                Initialize(link);
            }
            else if (parameters is Parameters pars)
            {
                Initialize(pars);
            }
        }

        public ObjectLink Link { get; private set; }

        public IAsyncOperation Load { get; }
        public bool IsLoaded => Case != null;
        public event EventHandler Loaded;

        public CaseItem Case { get; private set; }
        public TopicLink TopicLink { get; private set; }

        /// <summary>
        /// Shows the link's title until the case is loaded, then the case code.
        /// </summary>
        public string Title => Case?.Code ?? Link.Title;

        public MediaCollection MediaCollection { get; private set; }
        public RelatedEvidenceViewModel EvidencesCollection { get; private set; }
        public PollCollectionViewModel Polls { get; private set; }
        public SelfProgressModel SelfProgress { get; }
        public RemoteProperty<bool> IsTagged { get; }
        public PassPeakModel PassPeak { get; private set; }

        public SelectFieldViewModel<Localizable<ReferenceTypes>> CommentsFilter { get; }

        public InfiniteCollectionEx<VideoBrief> LinkedVideos { get; private set; }

        public IValueContainer<CaseTab> ActiveTab { get; private set; }
        public RelayCommand<MediaItem> ShowMediaItem { get; }
        public RelayCommand<CaseTab> OpenTab { get; }
        public RelayCommand Edit { get; }
        public ICommand CloseTab { get; }

        public CommentThread CommentThread { get; private set; }
        public CommentInputForm CommentInputForm { get; private set; }
        public CommentsButtonViewModel CommentsButton { get; }
        public CommentsPopupViewModel CommentsPopup { get; private set; }

        /// <summary>
        /// Ordinal id match; returns null when no procedure has that id.
        /// </summary>
        public CaseProcedure GetProcedure(string id)
        {
            return Case.Procedures.FirstOrDefault(x => x.Id.Equals(id, StringComparison.Ordinal));
        }

        /// <summary>
        /// The result keeps the order of Case.Images, not of the identifiers, and each image
        /// appears at most once even if its id is repeated.
        /// </summary>
        public CaseImage[] GetImages(IEnumerable<string> identifiers)
        {
            var set = new HashSet<string>(identifiers);
            return Case.Images.Where(x => set.Contains(x.Id)).ToArray();
        }

        public CaseVideo[] GetVideos(IEnumerable<string> identifiers)
        {
            var set = new HashSet<string>(identifiers);
            return Case.Videos.Where(x => set.Contains(x.Id)).ToArray();
        }

        /// <summary>
        /// Only the first heading section supplies media; with no heading the result is an empty
        /// array.
        /// </summary>
        public MediaItem[] GetHeadingMedia()
        {
            if (Case.Layout.Heading == null)
            {
                return new MediaItem[0];
            }

            var heading = Case.Layout.Heading.Sections[0];
            return GetSectionMedia(heading);
        }

        /// <summary>
        /// Outcome and section are plain indexes, so values out of range throw.
        /// </summary>
        public MediaItem[] GetOutcomeSectionMedia(int outcome, int section)
        {
            var sections = Case.Layout.Outcomes[outcome].Sections;
            var block = sections[section];
            return GetSectionMedia(block);
        }

        /// <summary>
        /// Images come before videos, and Union drops items that compare equal.
        /// </summary>
        public MediaItem[] GetSectionMedia(CaseProcedureSection section)
        {
            var images = GetImages(section.Images)
                .Select(GetImageMediaItem);
            var videos = GetVideos(section.Videos)
                .Select(GetVideoMediaItem);
            return images.Union(videos).ToArray();
        }

        /// <summary>
        /// Starts from the heading media and adds each outcome's sections in order; with two
        /// outcomes of three sections each, six section unions follow the heading.
        /// </summary>
        public MediaItem[] GetAllMedia()
        {
            IEnumerable<MediaItem> media = GetHeadingMedia();
            media = Case.Layout.Outcomes
                .SelectMany(outcome => outcome.Sections)
                .Aggregate(media, (current, section) => current.Union(GetSectionMedia(section)));

            return media.ToArray();
        }

        /// <summary>
        /// Searches every item in MediaCollection, videos too, and does nothing when no item has
        /// the id.
        /// </summary>
        public void OpenMediaById(string id)
        {
            var imageItem = MediaCollection.Items.FirstOrDefault(i => i.Id == id);
            if (imageItem is object)
            {
                ShowMediaItem.Execute(imageItem);
            }
        }

        private async Task LoadCase(CancellationToken ct)
        {
            // This guard makes loading a one-time operation for each view model. Once Case is set,
            // running Load again does nothing, even if the run was started again; a failing step
            // after the fetch clears Case, so a later Load tries again.
            if (Case is null)
            {
                // Case is assigned before the follow-up steps; the catch below resets it if any of
                // them throws.
                Case = await _service.GetCase(Link.Id, ct);
                try
                {
                    // Writes the whole fetched case to the debug log as JSON.
                    ObjectFactory.Instance.Get<ILogger>().Debug(JsonConvert.SerializeObject(Case));
                    var attributes = await _contentService.GetAttibutes(ItemType.Case, Case.Id, ct);
                    // The case becomes editable when the caller marked it as owned or when the
                    // case author's id equals the session user's id.
                    if (definitelyOwner)
                    {
                        ReadOnly.Value = false;
                    }
                    else if (Case.Author?.Id == App.Session?.User?.Id)
                    {
                        ReadOnly.Value = false;
                    }
                    TopicLink = new TopicLink
                    {
                        Speciality = Case.Speciality,
                        Topic = Case.Topic,
                    };

                    MediaCollection.SetItems(GetAllMedia());

                    // Linked-video total comes from the videos link count, or 0 when the case has
                    // no such link.
                    LinkedVideos.SetTotal(Case.VideosLink?.GetCount() ?? 0);

                    // Seeds the main thread, the button and the popup thread with the case's
                    // comment count before any comments are fetched.
                    CommentThread.Total.SetDefaultCount(Case.CommentsCount);
                    CommentsButton.Set(Case.CommentsCount);
                    CommentsPopup.Thread.Total.SetDefaultCount(Case.CommentsCount);

                    Polls.SetPolls(Case.LinkedPolls);

                    // Evidence is created anew on each successful load; GetValueOrDefault makes
                    // the target id 0 when the case code yields no id.
                    EvidencesCollection = ViewModelFactory.Instance.RelatedEvidenceViewModel(new Core.BusinessLogic.Evidence.EvidenceTarget {
                        Id = new ItemCode(Case.Code).Id.GetValueOrDefault(),
                        Type = Core.BusinessLogic.Evidence.EFootprintType.Case
                    }, 10, true);
                    EvidencesCollection.PreLoad(Core.BusinessLogic.Evidence.EvidenceDisplayMode.Compact, Core.Data.Articles.SortMode.Evidence);

                    // Missing attribute values become 0 progress and not tagged.
                    SelfProgress.SetValue(attributes.Progress.GetValueOrDefault());
                    IsTagged.SetValue(attributes.IsTagged.GetValueOrDefault());

                    PassPeak.HasTitle = true;
                    PassPeak.Specialty = Case.Speciality;
                    PassPeak.SetTopic(Case.Topic);
                }
                catch
                {
                    Case = null;
                    throw;
                }

                // Loaded and the notifications are raised only after every step above succeeded; a
                // failed load raises none of them.
                Loaded?.Invoke(this, EventArgs.Empty);

                OnPropertyChanged(nameof(IsLoaded));
                OnPropertyChanged(nameof(Case));
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(TopicLink));
            }
        }

        /// <summary>
        /// Builds the item with its procedure on first request and caches it; later calls return
        /// the cached item even if the case has changed.
        /// </summary>
        private MediaItem GetImageMediaItem(CaseImage image)
        {
            if (!_imageItems.TryGetValue(image.Id, out MediaItem item))
            {
                item = image.CreateImageMediaItem(GetProcedure(image.Procedure));
                _imageItems[image.Id] = item;
            }

            return item;
        }

        private MediaItem GetVideoMediaItem(CaseVideo video)
        {
            if (!_videoItems.TryGetValue(video.Id, out MediaItem item))
            {
                item = video.CreateVideoMediaItem(GetProcedure(video.Procedure));
                _videoItems[video.Id] = item;
            }

            return item;
        }

        protected override void OnStart()
        {
            // Loads only when no case is held, so returning to the view reuses the loaded case.
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }

            // Paired with FinishMonitoring in OnStop.
            PassPeak.StartMonitoring();

            // When a poll was requested, waits one second, opens the Polls tab, waits another 300
            // ms, selects the poll, then clears pollLink.
            WhenCaseIsLoaded(async () =>
            {
                if (pollLink != null)
                {
                    await 1.Seconds().Delay();
                    OpenTab.Execute(CaseTab.Polls);
                    await 300.Milliseconds().Delay();
                    Polls.SetCurrentById(pollLink.Id);
                    pollLink = null;
                }
            });
        }

        protected override void OnStop()
        {
            PassPeak.FinishMonitoring();
        }

        private void WhenCaseIsLoaded(Action action)
        {
            // With a case present the action runs at once and synchronously.
            if (IsLoaded == true)
            {
                action();
            }
            else
            {
                // The current State is emitted first, so an idle Load with no case would run the
                // action at once; OnStart starts Load before calling this. Otherwise the action
                // runs on the first Waiting state and the subscription is then disposed.
                Load
                    .ObserveProperty(x => x.State, true)
                    .Where(x => x == AsyncOperationState.Waiting)
                    .DisposeAfterFirst()
                    .Subscribe(_ => action())
                    .InScopeOf(Subscriptions);
            }
        }

        public IScreenTracker CreateTracker(ITracker tracker)
        {
            return new CaseViewModelTracker(this, tracker);
        }

        /// <summary>
        /// Initialization input carrying the case link, an optional poll to open, and whether the
        /// current user owns the case.
        /// </summary>
        public class Parameters
        {
            public ObjectLink Link { get; set; }
            public ObjectLink PollLink { get; set; }
            public bool IsOwnedByCurrentUser { get; set; }
        }

        /// <summary>
        /// Used both as the thread source's starting filter and as the selector's initial choice.
        /// </summary>
        private const ReferenceTypes DefaultFiltering = ReferenceTypes.All;
        private CaseCommentThreadSource commentThreadSource;

        /// <summary>
        /// Button showing the comment count; hidden until a count is first set, and opening the
        /// Comments tab when executed.
        /// </summary>
        public class CommentsButtonViewModel : IWithTitle, IWithVisibility, IWithExecution
        {
            private readonly CompositeDisposable scope;
            private readonly IExecution execution;
            private readonly MutableText title = new MutableText();
            private readonly Visibility visibility = new Visibility();

            public CommentsButtonViewModel(CaseViewModel parent, CompositeDisposable scope)
            {
                this.scope = scope;
                visibility.IsVisible = false;
                execution = new Execute(() => parent.OpenTab.Execute(CaseTab.Comments));
            }
            public IText Title => title;
            public IVisibility Visibility => visibility;
            public IExecution Execution => execution;

            /// <summary>
            /// Called by LoadCase with the case's comment count; it also makes the button visible.
            /// </summary>
            public void Set(int count)
            {
                title.Text = count.ToString();
                visibility.IsVisible = true;
            }

            public void SyncWith(CommentThread thread)
            {
                // Skip(1) ignores the count current at subscription, so only later changes update
                // the text and make the button visible.
                thread.Total.ObserveProperty(x => x.Count, true)
                    .Skip(1)
                    .Subscribe(count =>
                    {
                        title.Text = count.ToString();
                        visibility.IsVisible = true;
                    })
                    .InScopeOf(scope);
            }
        }
    }
}
