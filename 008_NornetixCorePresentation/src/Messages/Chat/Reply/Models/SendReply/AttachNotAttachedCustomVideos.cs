/*
 * Uploads the custom videos of an attachments editor that are not yet Done, one at a time. For
 * each video, the title and description go up first through the metadata delegate. The VideoId
 * that comes back is passed to getReferenceByIndex to choose the resource the binaries are
 * uploaded into. A video's State becomes Done only when both steps succeed and Error when either
 * fails, and a failure on one video does not stop the others.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class AttachNotAttachedCustomVideos : IAsyncMethod
{
    /// <summary>
    /// Resolved from ObjectFactory when the instance is created, not passed in by the caller.
    /// </summary>
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    private readonly AttachmentsEditorViewModel viewModel;
    private readonly Func<UploadableVideo, Task<CustomVideoReference>> uploadMetadata;
    private readonly IFileUploadService fileUploadService;
    private readonly IFolderPath bufferFolder;
    private readonly Func<int, IResourceReference> getReferenceByIndex;

    public AttachNotAttachedCustomVideos(
        AttachmentsEditorViewModel viewModel,
        IFileUploadService fileUploadService,
        Func<UploadableVideo, Task<CustomVideoReference>> uploadMetadata,
        IFolderPath bufferFolder,
        Func<int, IResourceReference> getReferenceByIndex)
    {
        this.viewModel = viewModel;
        this.uploadMetadata = uploadMetadata;
        this.fileUploadService = fileUploadService;
        this.bufferFolder = bufferFolder;
        this.getReferenceByIndex = getReferenceByIndex;
    }
    
    public async Task InvokeAsync(CancellationToken ct)
    {
        // Items already Done are dropped, so running the step again after a partial failure
        // retries only the rest; the IsCustom check below then leaves out non-custom videos.
        var notUploadedCustomVideos =
            viewModel.Videos
                .Where(x => x.State.GetOrDefault() != UploadingState.Done)
                .ToArray();
        
        foreach (var video in notUploadedCustomVideos.Where(x => x.IsCustom))
        {
            CustomVideoReference? customVideoReference = null;
            try
            {
                customVideoReference = await uploadMetadata(new UploadableVideo()
                {
                    Title = video.Video.CustomVideo.Title,
                    Description = video.Video.CustomVideo.Description,
                });
            }
            catch (Exception e)
            {
                logger.Debug($"Custom Video metadata is not uploaded. {e}");
                video.State.OnNext(UploadingState.Error);
                // Without metadata there is no VideoId to address the upload, so the binaries step
                // is skipped for this video.
                continue;
            }

            var file = fileUploadService.PrepareForUploading((PlatformBinaries.IVideo)video.Video.CustomVideo.Video, bufferFolder);
            try
            {
                await file.UploadInto(getReferenceByIndex(customVideoReference.VideoId));
                video.State.OnNext(UploadingState.Done);
            }
            catch (Exception e)
            {
                logger.Debug($"Custom Video binaries are not uploaded. {e}");
                // The video stays out of Done here, so a later run sends its metadata again before
                // retrying the binaries.
                video.State.OnNext(UploadingState.Error);
            }
        }
    }
}
