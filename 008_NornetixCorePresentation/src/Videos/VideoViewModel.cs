/*
 * Drives one video screen and its analytics tracking. Initialize must run before the screen
 * starts: it stores the link and builds two comment threads, the input form and the poll
 * collection, all tied to Scope. Load then fetches the video and the user's attributes, seeds
 * comment counts, polls, progress, tag state and the PassPeak topic, and raises Loaded. Tab
 * changes go through ActiveTab. Its event lets VideoViewModelTracker swap in a polls tracker, or
 * report a comments or video screen.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.Videos;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.PassPeak;
using Nornetix.Core.Presentation.Polls;
using Nornetix.Core.Presentation.Topics;

namespace Nornetix.Core.Presentation.Videos
{
    public class VideoViewModel : ViewModel, IHasInitializer<ObjectLink>, ICompositeTrackable, IWithLoadingIndication
    {
        private ObjectLink _link;
        private VideoTab _activeTab;

        private readonly ICommentThreadFactory _threads;
        private readonly ICommentInputFormFactory inputForms;


        /// <summary>
        /// Sent through the global event manager after self-progress is saved. It carries the
        /// numeric video id and the new value.
        /// </summary>
        public sealed class ProgressChanged
        {
            public int VideoId { get; set; }
            public int Progress { get; set; }
        }


        public VideoViewModel(
            IVideoService videoService,
            IContentService contentService,
            ISelfMasteryService masteryService,
            IAlertPresenter alerts,
            PassPeakModel passPeak,
            ICommentThreadFactory threads,
            ICommentInputFormFactory inputForms)
        {
            _threads = threads;
            this.inputForms = inputForms;

            Load = new AsyncOperation(async ct =>
            {
                // IsLoaded depends on Video, so running Load again after a success does nothing.
                if (!IsLoaded)
                {
                    VideoItem video;
                    ContentUserAttributes attrs;
                    try
                    {
                        video = await videoService.GetVideo(_link.Id, ct);
                        attrs = await contentService.GetAttibutes(ItemType.Video, _link.Id, ct);

                    }
                    catch (WellKnownServiceException e)
                    {
                        if (e.ErrorCode == "NOT_FOUND")
                        {
                            alerts.ShowMessage(Localizer.Localize("Message_ContentNotFound"));
                        }
                        else if (e.ErrorCode == "NO_ACCESS")
                        {
                            alerts.ShowMessage(Localizer.Localize("Message_ContentNoPermission"));
                        }

                        throw;
                    }

                    Video = video;

                    TopicLink = new TopicLink
                    {
                        Speciality = Video.Speciality,
                        Topic = Video.Topic,
                    };

                    // Both threads built in Initialize are seeded here, so Initialize must have
                    // run before Load.
                    CommentThread.Total.SetDefaultCount(Video.CommentsCount);
                    CommentsPopup.Thread.Total.SetDefaultCount(Video.CommentsCount);

                    PollCollection.SetPolls(Video.LinkedPolls);

                    // Missing attributes count as zero progress and untagged.
                    SelfProgress.SetValue(attrs.Progress ?? 0);
                    IsTagged.SetValue(attrs.IsTagged ?? false);

                    PassPeak.HasTitle = true;
                    PassPeak.Specialty = Video.Speciality;
                    PassPeak.SetTopic(Video.Topic);

                    // Loaded fires before the property notifications below, so its handlers
                    // already see the new Video.
                    Loaded?.Invoke(this, EventArgs.Empty);

                    OnPropertyChanged(nameof(IsLoaded));
                    OnPropertyChanged(nameof(Video));
                    OnPropertyChanged(nameof(Title));
                    OnPropertyChanged(nameof(TopicLink));
                }
            });


            // Saving parses the link id as an integer, and int.Parse throws for a non-numeric id.
            // ProgressChanged is sent only after the save completes.
            SelfProgress = new SelfProgressModel(new StandardProgressValueIterator(),
                new ProgressValueSyncCallback(async (int value, CancellationToken ct) =>
                {
                    await masteryService.Save(int.Parse(_link.Id), Data.Common.ItemType.Video, value, ct);

                    GlobalEvents.EventManager.Instance.Send(new ProgressChanged
                    {
                        VideoId = int.Parse(_link.Id),
                        Progress = value
                    });
                }))
            {
                // Users without the view permission get a disabled control with this reason.
                Disabled = !UserHasPermission(UserPermission.ViewVideoSelfMasteryStatus),
                DisableReason = "Video Mastery Tracking is not enabled under your account."
            };

            // Each tag change calls SetTag with the current link id.
            IsTagged = new RemoteProperty<bool>(new ValueSyncCallback<bool>((isTagged, ct) =>
            {
                return contentService.SetTag(ItemType.Video, _link.Id, isTagged, ct);
            })) { WarnOnError = true };


            PassPeak = passPeak;

            // Both commands go through the ActiveTab setter, so ActiveTabChanged fires for
            // trackers.
            OpenTab = new RelayCommand<VideoTab>(tab => ActiveTab = tab);
            CloseTab = new RelayCommand(() => ActiveTab = VideoTab.None);
        }


        public void Initialize(ObjectLink link)
        {
            _link = link;


            var contentLink = new ContentLink { Id = link.Id, Type = ItemType.Video };

            // The inline thread and the popup each get their own thread. Both are read-only when
            // the user cannot post comments, and both are added to Scope.
            CommentThread = _threads.CreateFor(
                Tenant.Current,
                contentLink,
                new ICommentThreadFactory.ThreadOptions
                {
                    Readonly = !UserHasPermission(UserPermission.PostComments)
                },
                Scope);
            Scope.Add(CommentThread);

            CommentInputForm = inputForms.Create(Scope);
            // The input form is connected to the inline thread only.
            CommentInputForm.Connect(CommentThread);

            CommentsPopup = new CommentsPopupViewModel(Scope)
            {
                Target = contentLink,
                Thread = _threads.CreateFor(
                    Tenant.Current,
                    contentLink,
                    new ICommentThreadFactory.ThreadOptions
                    {
                        Readonly = !UserHasPermission(UserPermission.PostComments)
                    },
                    Scope),
                Close = CloseTab
            };
            Scope.Add(CommentsPopup.Thread);


            PollCollection = new PollCollectionViewModel();
        }

        public CommentInputForm CommentInputForm { get; private set; }

        public void Initialize(object parameters) => Initialize((ObjectLink)parameters);


        /// <summary>
        /// Uses the link's title until the video has loaded.
        /// </summary>
        public string Title => Video?.Title ?? _link.Title;

        public VideoItem Video { get; private set; }

        public TopicLink TopicLink { get; private set; }

        public bool IsLoaded => Video != null;

        public IAsyncOperation Load { get; }

        public event EventHandler Loaded;

        public PollCollectionViewModel PollCollection { get; private set; }


        public CommentThread CommentThread { get; private set; }

        public CommentsPopupViewModel CommentsPopup { get; private set; }

        public SelfProgressModel SelfProgress { get; }

        public RemoteProperty<bool> IsTagged { get; }

        public PassPeakModel PassPeak { get; private set; }

        public VideoTab ActiveTab
        {
            get => _activeTab;
            set
            {
                // Setting the same tab again raises nothing, so the tracker does not report the
                // screen twice.
                if (_activeTab != value)
                {
                    _activeTab = value;
                    ActiveTabChanged?.Invoke(this, EventArgs.Empty);
                    OnPropertyChanged();
                }
            }
        }

        public event EventHandler ActiveTabChanged;

        public RelayCommand<VideoTab> OpenTab { get; }

        public ICommand CloseTab { get; }


        /// <summary>
        /// Monitoring starts on every start, even while the video is still loading, and OnStop ends
        /// it.
        /// </summary>
        protected override void OnStart()
        {
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }


            PassPeak.StartMonitoring();
        }

        protected override void OnStop()
        {
            PassPeak.FinishMonitoring();
        }

        public IScreenTracker CreateTracker(ITracker tracker) => new VideoViewModelTracker(this, tracker);
    }


    /// <summary>
    /// Reports which part of the video screen is visible. The polls tab is reported through an
    /// inner tracker, and the comments tab and the plain video view are reported directly.
    /// </summary>
    public class VideoViewModelTracker : IScreenTracker
    {
        private readonly VideoViewModel _model;
        private readonly ITracker _tracker;
        private IScreenTracker _inner;


        public VideoViewModelTracker(VideoViewModel model, ITracker tracker)
        {
            _model = model;
            _tracker = tracker;

            // The subscription lasts until Dispose removes it.
            _model.ActiveTabChanged += ActiveTab_Changed;
        }


        /// <summary>
        /// An inner tracker takes precedence, then the comments tab, then the plain video screen.
        /// </summary>
        public void Track()
        {
            if (_inner is not null)
            {
                _inner.Track();
            }
            else if (_model.ActiveTab == VideoTab.Comments)
            {
                _tracker.TrackScreen(ScreenBuilder.Comments(_model.CommentsPopup.Target));
            }
            else
            {
                _tracker.TrackScreen(new Infrastructure.Analytics.Screen
                { Name = Infrastructure.Resources.Analytics.Video });
            }
        }


        /// <summary>
        /// The old inner tracker is disposed first, so only the polls tab keeps one. The new tab is
        /// then reported at once.
        /// </summary>
        private void ActiveTab_Changed(object sender, EventArgs e)
        {
            _inner?.Dispose();
            _inner = null;

            EnsureInnerTracker();

            Track();
        }

        private void EnsureInnerTracker()
        {
            if (_model.ActiveTab == VideoTab.Polls)
            {
                _inner = new PollCollectionViewModelTracker(_model.PollCollection, _tracker);
            }
        }


        public void Dispose()
        {
            _model.ActiveTabChanged -= ActiveTab_Changed;
            _inner?.Dispose();
            _inner = null;

            GC.SuppressFinalize(this);
        }
    }
}
