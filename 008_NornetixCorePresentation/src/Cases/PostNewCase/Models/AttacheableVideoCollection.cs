/*
 * Keeps the videos attached to one poll option, built from four sources: a Quatavia video id, a
 * YouTube or Vimeo video, or an uploaded file. The first constructor stores the case context and
 * leaves all four factory delegates null, so each New method builds the concrete PostingEvidence
 * type. The second takes the factories and leaves the context unset. Each New method hands a
 * builder lambda to the inherited New. ReadDataFrom rebuilds the whole collection from server
 * videos.
 */
using GalaSoft.MvvmLight;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    public class AttacheableVideoCollection : PostingItemCollection<IAttacheableVideo>
    {
        /// <summary>
        /// The first constructor leaves this and the other three factories null, which is what
        /// every null check below tests.
        /// </summary>
        private readonly Func<(int VideoId, bool IsCitationFor, PostingOptionSummary Summary), IAttacheableVideo>? createQuataviaVideo;
        private readonly Func<(ExternalVideoDetails Video, bool IsCitationFor, PostingOptionSummary Summary), IAttacheableVideo> createYoutubeVideo;
        private readonly Func<(ExternalVideoDetails Video, bool IsCitationFor, PostingOptionSummary Summary), IAttacheableVideo> createVimeoVideo;
        private readonly Func<(IFile File, IVideoUploadMetadata Metadata, Confrontation Confrontation, PostingOptionSummary Summary), IAttacheableVideo> createCustomVideo;

        /// <summary>
        /// Context fields are set only by the first constructor and are read only in the concrete
        /// branches.
        /// </summary>
        private readonly Func<int?> caseId;
        private readonly int pollId;
        private readonly int optionId;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;

        /// <summary>
        /// One Summary instance is shared with every item built here, except the concrete Quatavia
        /// videos.
        /// </summary>
        public PostingOptionSummary Summary { get; } = new PostingOptionSummary();

        /// <summary>
        /// The base gets null and a relation test, so two items are matched by RelatesTo.
        /// </summary>
        public AttacheableVideoCollection(Func<int?> caseId, int pollId, int optionId, IApiService api, ITenantProvider tenantProvider) : base(null, (x, y) => x.RelatesTo(y)) {
            this.caseId = caseId;
            this.pollId = pollId;
            this.optionId = optionId;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public AttacheableVideoCollection(
            Func<(int VideoId, bool IsCitationFor, PostingOptionSummary Summary), IAttacheableVideo> createQuataviaVideo,
            Func<(ExternalVideoDetails Video, bool IsCitationFor, PostingOptionSummary Summary), IAttacheableVideo> createYoutubeVideo,
            Func<(ExternalVideoDetails Video, bool IsCitationFor, PostingOptionSummary Summary), IAttacheableVideo> createVimeoVideo,
            Func<(IFile File, IVideoUploadMetadata Metadata, Confrontation Confrontation, PostingOptionSummary Summary), IAttacheableVideo> createCustomVideo
        ) : base(null, (x, y) => x.RelatesTo(y)) {
            this.createQuataviaVideo = createQuataviaVideo;
            this.createYoutubeVideo = createYoutubeVideo;
            this.createVimeoVideo = createVimeoVideo;
            this.createCustomVideo = createCustomVideo;
        }

        /// <summary>
        /// Unlike the other sources, the Quatavia video is built without Summary in the concrete
        /// branch.
        /// </summary>
        public IAttacheableVideo NewFromQuatavia(int videoId, bool isFor) => New(() => createQuataviaVideo == null
            ? new PostingEvidenceQuataviaVideo(caseId, pollId, optionId, videoId, isFor, api, tenantProvider)
            : createQuataviaVideo((videoId, isFor, Summary)));

        /// <summary>
        /// YouTube and Vimeo take the same shape: external video details, direction and the shared
        /// Summary.
        /// </summary>
        public IAttacheableVideo NewFromYoutube(ExternalVideoDetails video, bool isFor) => New(() => createYoutubeVideo == null
            ? new PostingEvidenceYoutubeVideo(caseId, pollId, optionId, video, isFor, api, tenantProvider, Summary)
            : createYoutubeVideo((video, isFor, Summary)));

        public IAttacheableVideo NewFromVimeo(ExternalVideoDetails video, bool isFor) => New(() => createVimeoVideo == null
            ? new PostingEvidenceVimeoVideo(caseId, pollId, optionId, video, isFor, api, tenantProvider, Summary)
            : createVimeoVideo((video, isFor, Summary)));

        /// <summary>
        /// An upload carries the file, its metadata and a Confrontation instead of a for/against
        /// flag.
        /// </summary>
        public IAttacheableVideo NewUpload(IFile attachment, IVideoUploadMetadata metadata, Confrontation confrontation) => New(() => createCustomVideo == null
            ? new PostingEvidenceUploadableVideo(caseId, pollId, optionId, attachment, metadata, confrontation, api, tenantProvider, Summary)
            : createCustomVideo((attachment, metadata, confrontation, Summary)));

        /// <summary>
        /// Reset runs first, so the server list replaces what was held. Every Video is treated as a
        /// Quatavia video, and an empty array leaves the collection reset.
        /// </summary>
        public void ReadDataFrom(Video[] videoEvidences)
        {
            Reset();
            foreach (var videoEvidence in videoEvidences)
            {
                Add(New(() => Create(videoEvidence)));
            }
        }

        /// <summary>
        /// IsAgainst is inverted into the isFor flag, so IsAgainst false becomes true.
        /// </summary>
        private IAttacheableVideo Create(Video v)
        {
            if (createQuataviaVideo == null)
            {
                // The concrete item is filled from the full server Video and marked saved. The
                // factory branch below gets only the id, the direction and Summary, and is not
                // marked here.
                var instance = new PostingEvidenceQuataviaVideo(caseId, pollId, optionId, v.Id, !v.IsAgainst, api, tenantProvider);
                instance.ReadDataFrom(v);
                instance.MarkSaved();
                return instance;
            }

            return createQuataviaVideo((v.Id, !v.IsAgainst, Summary));
        }
    }
}
