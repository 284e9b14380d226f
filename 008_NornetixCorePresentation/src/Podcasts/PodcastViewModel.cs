/*
 * Backs the podcast detail screen. Initialize takes the podcast link and sets up the rating, an
 * inline comment thread, an input form and a comments popup, all tied to Scope. OnStart then runs
 * Load, which fetches the podcast and its per-user attributes in parallel and fills playback,
 * rating, the topic link, self-mastery progress and the tag flag. Changes to self-progress and the
 * tag go back through callbacks to the mastery and content services. Initialize must run before
 * OnStart, since Load reads the link and OnStart uses CommentThread.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Media;
using Nornetix.Core.Presentation.Topics;
using Nornetix.CrossCutting.Colors;
using FluentValidation;
using System;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Podcasts
{
    public class PodcastViewModel : ViewModel, IHasInitializer<ObjectLink>, ITrackable
    {
        private readonly IPodcastPlaybackContext context;
        private readonly ICommentThreadFactory threads;
        private readonly ICommentInputFormFactory inputForms;

        public PodcastViewModel(
            IApiService api,
            IMediaPlayer mediaPlayer,
            ISelfMasteryService masteryService,
            IContentService contentService,
            IPodcastPlaybackContext context,
            ICommentThreadFactory threads,
            ICommentInputFormFactory inputForms)
        {
            this.context = context;
            this.threads = threads;
            this.inputForms = inputForms;

            // The tenant is read once at construction and is used for both the podcast request and
            // the rating.
            this.tenant = Tenant.Current.Id;
            // Loads only while no podcast is held, so repeated starts after a successful load do
            // nothing.
            this.Load = new AsyncOperation(async ct =>
            {
                if (this.Podcast == null)
                {
                    var podcastLoad = api.Podcasts.Get(this.tenant, this.link.Id, ct);
                    var attrLoad = contentService.GetAttibutes(ItemType.Podcast, link.Id, ct);

                    // Both requests run at the same time. If either fails, awaiting WhenAll
                    // rethrows and none of the state below is touched.
                    await Task.WhenAll(podcastLoad, attrLoad);

                    // Assigned to the field rather than the Podcast setter, so the Podcast and
                    // Title notifications are raised by hand at the end, once everything is
                    // filled.
                    this.podcast = podcastLoad.Result;
                    var attr = attrLoad.Result;

                    this.Playback.SetItem(
                        new IMediaPlayer.Item()
                        {
                            Id = this.Podcast.Id,
                            Title = this.Podcast.Title,
                            ArtworkUrl = this.Podcast.ArtworkUrl,
                            AssetUrl = this.Podcast.AssetUrl
                        }, this.Podcast.Duration);
                    this.Rating.SetRating(this.Podcast.Rating.Score, this.Podcast.Rating.VotesCount);

                    this.TopicLink = new TopicLink()
                    {
                        Speciality = this.Podcast.Specialty,
                        Topic = this.Podcast.Topic,
                    };
                    base.OnPropertyChanged("TopicLink");

                    // Missing attribute values default to no progress and not tagged.
                    SelfProgress.SetValue(attr.Progress ?? 0);
                    this.IsTagged.SetValue(attr.IsTagged ?? false);

                    base.OnPropertyChanged("Title");
                    base.OnPropertyChanged("Podcast");
                }
            });

            this.Rating = new Content.ContentRatingModel(api);
            // Playback starts without an item, which Load later supplies through SetItem. It is
            // added to the lifecycle observers so it receives the screen's lifecycle events.
            this.Playback = new PodcastPlayback(item: null, mediaPlayer, context)
            {
                ContinueOnActivate = true,
            };

            this.Lifecyle.AddObserver(this.Playback);

            // The save callback converts Podcast.Id with int.Parse, so it relies on the podcast
            // being loaded and its id being numeric text. Without the self-tracking permission the
            // control is disabled and shows the given reason.
            this.SelfProgress = new SelfProgressModel(
                new StandardProgressValueIterator(),
                new ProgressValueSyncCallback((value, ct) => masteryService.Save(
                    int.Parse(this.Podcast.Id), ItemType.Podcast, value, ct)))
            {
                Disabled = !UserHasPermission(UserPermission.PodcastsSelfTracking),
                DisableReason = "Podcast Mastery Tracking is not enabled under your account.",
                Color = Color.FromHexString("#78C870")
            };

            // Each change of the tag is sent through SetTag with the loaded podcast's id, so it
            // relies on Load having finished.
            this.IsTagged = new RemoteProperty<bool>(new ValueSyncCallback<bool>(
                (isTagged, ct) => contentService.SetTag(ItemType.Podcast, Podcast.Id, isTagged, ct)))
            {
                WarnOnError = true
            };
        }

        /// <summary>
        /// Prefers the link's title, which is available right after Initialize, over the loaded
        /// podcast's title.
        /// </summary>
        public string? Title => this.link.Title ?? this.podcast?.Title;
        public TopicLink? TopicLink { get; private set; }
        public IAsyncOperation Load { get; }
        public PodcastItem? Podcast
        {
            get => this.podcast;
            set => this.SetAndRaiseIfChanged(ref this.podcast, value);
        }
        public PodcastPlayback Playback { get; }
        public Content.ContentRatingModel Rating { get; }
        public SelfProgressModel SelfProgress { get; }
        public RemoteProperty<bool> IsTagged { get; }
        public CommentThread CommentThread { get; private set; }
        public CommentsPopupViewModel CommentsPopup { get; private set; }
        public CommentInputForm CommentInputForm { get; private set; }

        public void Initialize(ObjectLink parameters)
        {
            this.link = parameters;

            // Points the rating model at this podcast before Load fills in the score and vote
            // count.
            this.Rating.SetItem(this.tenant, this.link.Id, ItemType.Podcast);

            var contentLink = new ContentLink()
            {
                Id = this.link.Id,
                Type = ItemType.Podcast,
            };

            // The thread is read-only unless the user may post comments, and it is added to Scope,
            // which then owns it.
            this.CommentThread = this.threads.CreateFor(Tenant.Current, contentLink,
                new ICommentThreadFactory.ThreadOptions()
                {
                    Readonly = !UserHasPermission(UserPermission.PostComments)
                }, Scope);
            Scope.Add(CommentThread);

            this.CommentInputForm = this.inputForms.Create(Scope);
            this.CommentInputForm.Connect(this.CommentThread);

            // The popup gets its own thread for the same content, separate from the inline one,
            // with subthread titles taken from Title. Close is left null.
            this.CommentsPopup = new CommentsPopupViewModel(Scope)
            {
                Target = contentLink,
                Thread = this.threads.CreateFor(Tenant.Current, contentLink,
                    new ICommentThreadFactory.ThreadOptions()
                    {
                        Readonly = !UserHasPermission(UserPermission.PostComments),
                        SubthreadTitleFor = _ => this.Title,
                    }, Scope),
                Close = null,
            };
            Scope.Add(this.CommentsPopup.Thread);
        }

        public void Initialize(object parameters)
        {
            // Any parameter that is not an ObjectLink throws InvalidCastException. A null
            // parameter casts to a null link, and the overload then throws when it reads link.Id.
            Initialize((ObjectLink) parameters);
        }

        public Screen GetScreenInfo() => new()
        {
            Name = Core.Infrastructure.Resources.Analytics.Podcast
        };

        /// <summary>
        /// Load is skipped once a podcast is present, and ExecuteIfNotRunning avoids overlapping
        /// loads. Warmup needs the thread that Initialize built.
        /// </summary>
        protected override void OnStart()
        {
            if (this.Podcast == null)
            {
                this.Load.ExecuteIfNotRunning();
            }

            CommentThread.Warmup();
        }

        private string tenant;
        private ObjectLink link;
        private PodcastItem? podcast;
    }
}
