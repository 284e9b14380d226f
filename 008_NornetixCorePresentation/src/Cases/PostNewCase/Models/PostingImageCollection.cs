using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    /// <summary>
    /// The images of the case being posted; an image joins once it is saved and leaves once it is
    /// deleted.
    /// </summary>
    public class PostingImageCollection : PostingItemCollection<PostingCaseImage>
    {
        private readonly Func<int?> caseId;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;

        public PostingImageCollection(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
            : base(null, (x, y) => x.RelatesTo(y))
        {
            this.caseId = caseId;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public PostingCaseImage New()
        {
            return New(() => new PostingCaseImage(caseId, api, tenantProvider));
        }

        /// <summary>
        /// Replaces the whole collection with the images stored on the draft.
        /// </summary>
        public void ReadDataFrom(ImageMetadata[] images)
        {
            Reset();
            foreach (var image in images)
            {
                var postingImage = New();
                postingImage.ReadDataFrom(image);
                Add(postingImage);
            }
        }

        /// <summary>
        /// The attachments step lists the images through Added; a draft that has any counts as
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
