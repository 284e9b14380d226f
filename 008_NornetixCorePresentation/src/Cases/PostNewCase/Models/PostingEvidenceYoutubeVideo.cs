/*
 * Posts a YouTube video as evidence for one poll option in a case, with the same flow as the Vimeo
 * variant but sending a YoutubeVideo body. Save yields a logged async method: it raises Attached,
 * awaits the API, and then either stores the response, raises Saved and sets the saved flag, or
 * raises Deleted and throws a wrapped exception. The WriteDataInto overloads first add a busy item
 * and then fill it from the stored response.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    using System;
    using System.Reactive;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using CrossCutting.Exceptions;
    using CrossCutting.Logging;
    using BusinessLogic;
    using Data.Cases.PostNewCase;
    using Http;
    using Common.Methods;
    using CrossCutting;

    public class PostingEvidenceYoutubeVideo : INotifySave<IAttacheableVideo>, INotifyAttach<IAttacheableVideo>, INotifyDelete<IAttacheableVideo>, IAttacheableVideo
    {
        /// <summary>
        /// Invoked lazily each time it is needed; null is sent and logged as 0.
        /// </summary>
        private readonly Func<int?> caseId;
        private readonly int pollId;
        private readonly int optionId;
        private readonly Confrontation confrontation;
        private readonly ExternalVideoDetails youtubeVideo;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;
        /// <summary>
        /// Becomes true only after the API call returns; until then new items are left busy.
        /// </summary>
        private bool alreadySaved = false;
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
        /// <summary>
        /// Holds an empty Video until a successful post replaces it with the server's response.
        /// </summary>
        private Data.Cases.PostNewCase.Video data = new Data.Cases.PostNewCase.Video();
        private readonly Subject<IAttacheableVideo> saved = new();
        private readonly Subject<IAttacheableVideo> attached = new();
        private readonly Subject<IAttacheableVideo> deleted = new();

        public PostingEvidenceYoutubeVideo(
            Func<int?> caseId,
            int pollId,
            int optionId,
            ExternalVideoDetails youtubeVideo,
            bool isFor, IApiService api, ITenantProvider tenantProvider, PostingOptionSummary summary)
        {
            this.caseId = caseId;
            this.pollId = pollId;
            this.optionId = optionId;
            this.youtubeVideo = youtubeVideo;
            // The flag becomes a Confrontation, and Save compares it with Confrontation.IsAgainst
            // to fill IsAgainst.
            this.confrontation = new Confrontation(isFor);

            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public IObservable<IAttacheableVideo> Saved => this.saved;

        public IObservable<IAttacheableVideo> Attached => this.attached;

        public IObservable<IAttacheableVideo> Deleted => this.deleted;

        public Presentation.Common.Methods.IAsyncMethod Save()
        {
            var method = Presentation.Common.Methods.IAsyncMethod.Create(async (ct) =>
            {
                // Fires before the network call, so a failed post shows up as Attached followed by
                // Deleted.
                this.attached.OnNext(this);
                try
                {
                    var response = await this.api.Cases.PostVideoEvidence(tenantProvider.Current.Id, this.caseId() ?? default, pollId, optionId, new Data.Cases.PostNewCase.YoutubeVideo
                    {
                        IsAgainst = this.confrontation.Equals(Confrontation.IsAgainst),
                        YouTubeVideo = this.youtubeVideo
                    }, ct);
                    this.data = response;
                    this.saved.OnNext(this);
                    this.alreadySaved = true;
                }
                catch (Exception ex)
                {
                    // Every exception, cancellation included, raises Deleted and is then rethrown
                    // as RalvatiaException with the original as inner exception.
                    this.deleted.OnNext(this);
                    throw new RalvatiaException($"Cannot add evidence video to {this.caseId() ?? default}-{pollId}-{optionId}", ex);
                }
            });
            // The message is interpolated here at call time, so it records the case id as it was
            // when Save was called.
            return method.Log($"Posting {this} to {this.caseId() ?? default}-{pollId}-{optionId}.");
        }

        public bool RelatesTo(IAttacheableVideo data)
            => data is PostingEvidenceYoutubeVideo video && this.youtubeVideo.VideoId == video.youtubeVideo.VideoId;

        public void WriteDataInto(EditableCollection<AttacheableVideoViewModel> evidences, Func<IAttacheableVideo, AttacheableVideoViewModel> create)
        {
            var item = create(this);
            // The item is marked busy and added, and it is freed only if the save has already
            // completed.
            item.Busy();
            evidences.Add(item);
            if (this.alreadySaved)
            {
                this.WriteDataInto(item);
            }
        }

        public void WriteDataInto(AttacheableVideoViewModel item)
        {
            // data is non-null from construction, so the log branch needs a null API response.
            if (this.data != null)
            {
                item.Item = this.data.Content;
                item.Free();
            }
            else
            {
                this.logger.Debug($"Cannot find {this}");
            }
        }

        public override string ToString() => $"evidence youtube video {this.youtubeVideo.VideoId}-{this.confrontation}";
    }
}
