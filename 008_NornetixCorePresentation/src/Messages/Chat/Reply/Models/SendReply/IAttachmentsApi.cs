/*
 * Attachment operations for a message. These are async, cancellable calls that attach cases,
 * polls, evidence strings and video references, plus an upload of video metadata that returns a
 * CustomVideoReference. Synchronous lookups return a resource reference for an image id or a video
 * id.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply
{
    public interface IAttachmentsApi
    {
        Task AttachCases(int[] casesIds, CancellationToken ct);
        /// <summary>
        /// Poll is written with its namespace path, which selects the data-layer Poll type.
        /// </summary>
        Task AttachPolls(Data.Cases.PostNewCase.Poll[] polls, CancellationToken ct);
        Task AttachEvidences(string[] evidences, CancellationToken ct);

        Task AttachVideoReferences(AttachedVideoReferences references, CancellationToken ct);
        Task<CustomVideoReference> UploadVideoMetadata(UploadableVideo metadata, CancellationToken ct);

        IResourceReference GetResourceReferenceForImage(int imageId);
		IResourceReference GetResourceReferenceForVideo(int videoId);
    }
}
