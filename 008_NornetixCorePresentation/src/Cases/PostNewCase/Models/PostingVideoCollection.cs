using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    /// <summary>
    /// The videos of the case being posted; a video joins once it is saved and leaves once it is
    /// deleted.
    /// </summary>
    public class PostingVideoCollection : PostingItemCollection<PostingCaseVideo>
    {
        private readonly Func<int?> caseId;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;

        public PostingVideoCollection(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
            : base(null, (x, y) => x.RelatedTo(y))
        {
            this.caseId = caseId;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public PostingCaseVideo New()
        {
            return New(() => new PostingCaseVideo(caseId, api, tenantProvider));
        }

        /// <summary>
        /// Replaces the whole collection with the videos stored on the draft.
        /// </summary>
        public void ReadDataFrom(VideoMetadata[] videos)
        {
            Reset();
            foreach (var video in videos)
            {
                var postingVideo = New();
                postingVideo.ReadDataFrom(video);
                Add(postingVideo);
            }
        }

        /// <summary>
        /// The attachments step lists the videos through Added; a draft that has any counts as
        /// completed there.
        /// </summary>
        public void WriteDataInto(AttachmentsViewModel attachments)
        {
            if (this.Any())
            {
                attachments.Complete();
            }
        }
    }
}
