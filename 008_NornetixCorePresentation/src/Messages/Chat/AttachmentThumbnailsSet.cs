/*
 * Collects the thumbnail URLs and identifiers of a chat message's attachments into five lists, and
 * flattens them into typed thumbnail entries. FromMessage turns each missing collection on the
 * message into an empty list, so All and IsEmpty can read every list directly. All yields images,
 * then videos, cases, polls and evidence, which differs from the order of the Type enum.
 */
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Data.Messages;
using System.Linq;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Messages.Chat;

public class AttachmentThumbnailsSet
{
    public List<string> ImageThumbnails { get; set; }

    public List<string> VideoPreviews { get; set; }

    public List<string> EvidencePmids { get; set; }

    public List<int> PollIds { get; set; }

    public List<string> CaseFirstImageThumbnails { get; set; }

    /// <summary>
    /// True only when none of the five lists holds an item; a list holding only a null URL still
    /// counts as non-empty.
    /// </summary>
    public bool IsEmpty =>
        !ImageThumbnails.SelfOrEmpty().Any() &&
        !VideoPreviews.SelfOrEmpty().Any() &&
        !EvidencePmids.SelfOrEmpty().Any() &&
        !PollIds.SelfOrEmpty().Any() &&
        !CaseFirstImageThumbnails.SelfOrEmpty().Any();

    public static AttachmentThumbnailsSet FromMessage(Message message) =>
        new AttachmentThumbnailsSet() {
            ImageThumbnails = message.Attachments?.Where(x => x.AttachmentType == 2)
                                 .Select(x => x.ThumbnailUrl)
                                 .ToList() ?? new List<string>(),
            VideoPreviews = message.Videos?.Select(x => x.Content.ThumbnailUrl)
                            .ToList() ?? new List<string>(),
            EvidencePmids = message.Evidences?.Select(x => x.PMID)
                            .ToList() ?? new List<string>(),
            PollIds = message.Polls?.Select(x => x.Id.GetValueOrDefault())
                      .ToList() ?? new List<int>(),
            CaseFirstImageThumbnails = message.Cases?.Select(x => x.Images.FirstOrDefault())
                                .ToList() ?? new List<string>()
        };

    public IEnumerable<AttachmentThumbnail> All()
    {
        foreach (var image in ImageThumbnails)
            yield return new AttachmentThumbnail(Type.Image, image);

        foreach (var preview in VideoPreviews)
            yield return new AttachmentThumbnail(Type.Video, preview);
        
        foreach (var thumbnail in CaseFirstImageThumbnails)
            yield return new AttachmentThumbnail(Type.Case, thumbnail);

        // Polls and evidence have no picture, so each id or PMID yields one entry with a null
        // Thumbnail; two polls give two entries.
        foreach (var poll in PollIds)
            yield return new AttachmentThumbnail(Type.Poll, null);

        foreach (var pmid in EvidencePmids)
            yield return new AttachmentThumbnail(Type.Evidence, null);
    }

    public record AttachmentThumbnail(Type AttachmentType, string Thumbnail);

    public enum Type
    {
        Image,
        Video,
        Evidence,
        Poll,
        Case
    }
}
