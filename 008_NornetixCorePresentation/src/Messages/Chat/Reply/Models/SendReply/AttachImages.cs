/*
 * Uploads each image not yet marked Done, one at a time, into a resource reference keyed by
 * message id, comment id and the image's position in the full list. Each image has its own try
 * block, so one failed upload marks only that image Error and the loop continues. Nothing is
 * rethrown from the upload itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class AttachImages : IAsyncMethod
{
    private readonly MessageAttachmentsViewModel viewModel;
    private readonly Core.BusinessLogic.ITenantProvider tenantProvider;
    private readonly MessageAttachmentsToken tokens;
    private readonly IFileUploadService fileUploadService;

    public AttachImages(
        MessageAttachmentsViewModel viewModel,
        Core.BusinessLogic.ITenantProvider tenantProvider,
        MessageAttachmentsToken tokens,
        IFileUploadService fileUploadService
    )
    {
        this.viewModel = viewModel;
        this.tenantProvider = tenantProvider;
        this.tokens = tokens;
        this.fileUploadService = fileUploadService;
    }

    public async Task InvokeAsync(CancellationToken ct)
    {
        // Example: for images [Done, Error, new], image 0 is skipped and images 1 and 2 are
        // uploaded with indexes "1" and "2".
        var notUploadedModels = viewModel.Images.SelfOrEmpty()
            .Select((image, index) => (image, index))
            .Where(x => x.image.State.GetOrDefault() != UploadingState.Done).ToArray();

        // The index is the image's position in the full list, so a retry keeps each image's
        // original index.
        foreach (var uploadableImage in notUploadedModels)
        {
            var (image, imageIndex) = uploadableImage;

            // This call sits outside the try block, so any exception it throws ends the loop and
            // leaves the remaining images untouched.
            var imageRaw = fileUploadService.PrepareForUploading(image.Image.Value, ImageFolderPath);

            try
            {
                await imageRaw.UploadInto(new MessageImageResourceReference(
                    tokens.MessageId.ToString(),
                    tokens.CommentId.ToString(), imageIndex.ToString(),
                    tenantProvider));

                image.State.OnNext(UploadingState.Done);
            }
            catch (Exception e)
            {
                image.State.OnNext(UploadingState.Error);
            }
        }
    }

    /// <summary>
    /// Built once for the type and passed to PrepareForUploading as the folder for every image.
    /// </summary>
    static readonly IFolderPath ImageFolderPath = new FolderPath(
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Message", "UploadImages"));
}
