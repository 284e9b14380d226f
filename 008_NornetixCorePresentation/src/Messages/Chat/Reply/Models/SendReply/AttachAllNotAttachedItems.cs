/*
 * Attaches every pending item of a reply's attachments editor in six steps with a fixed order:
 * polls, evidences, video references, images, custom videos and cases. Each step is awaited before
 * the next one starts, so an exception that escapes one step skips all the later ones. The same
 * cancellation token goes to every step.
 */
using System;
using System.IO;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Common.Methods;
using System.Threading.Tasks;
using System.Threading;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class AttachAllNotAttachedItems : IAsyncMethod
{
    private readonly AttachmentsEditorViewModel viewModel;
    private readonly IAttachmentsApi api;
    private readonly IFileUploadService fileUploadService;

    public AttachAllNotAttachedItems(AttachmentsEditorViewModel viewModel, IAttachmentsApi api, IFileUploadService fileUploadService)
    {
        this.viewModel = viewModel;
        this.api = api;
        this.fileUploadService = fileUploadService;
    }

    public async Task InvokeAsync(CancellationToken ct)
    {
        await new AttachNotAttachedPolls(
            viewModel, 
            polls => api.AttachPolls(polls, ct)).InvokeAsync(ct);

        await new AttachNotAttachedEvidences(
            viewModel, 
            evidences => api.AttachEvidences(evidences, ct)).InvokeAsync(ct);

        await new AttachNotAttachedVideoReferences(
            viewModel, 
            videos => api.AttachVideoReferences(videos, ct)).InvokeAsync(ct);

        // Images and custom videos are staged in separate folders inside the user's Documents
        // directory: AttachmentsEditor/UploadImages and AttachmentsEditor/UploadVideos.
        await new AttachNotAttachedImages(
                viewModel,
                fileUploadService,
                new FolderPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "AttachmentsEditor", "UploadImages")),
                api.GetResourceReferenceForImage)
            .InvokeAsync(ct);

        // The resource-reference lookups for images and videos are passed as method groups, so
        // unlike the other API calls they do not receive the token.
        await new AttachNotAttachedCustomVideos(
                viewModel,
                fileUploadService,
                video => api.UploadVideoMetadata(video, ct),
                new FolderPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "AttachmentsEditor", "UploadVideos")),
                api.GetResourceReferenceForVideo)
            .InvokeAsync(ct);

        await new AttachCases(
            viewModel,
            caseIds => api.AttachCases(caseIds, ct)).InvokeAsync(ct);
    }
}
