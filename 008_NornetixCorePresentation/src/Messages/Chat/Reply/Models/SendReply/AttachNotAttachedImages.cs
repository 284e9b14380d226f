using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

/// <summary>
/// Uploads each image that is not yet Done and records Done or Error for each one separately.
/// </summary>
public class AttachNotAttachedImages : IAsyncMethod
{
    private readonly AttachmentsEditorViewModel viewModel;
    private readonly IFileUploadService fileUploadService;
    private readonly IFolderPath bufferFolder;
    private readonly Func<int, IResourceReference> getReferenceByIndex;
    public AttachNotAttachedImages(
        AttachmentsEditorViewModel viewModel,
        IFileUploadService fileUploadService,
        IFolderPath bufferFolder,
        Func<int, IResourceReference> getReferenceByIndex)
    {
        this.viewModel = viewModel;
        this.fileUploadService = fileUploadService;
        this.bufferFolder = bufferFolder;
        this.getReferenceByIndex = getReferenceByIndex;
    }
    
    public async Task InvokeAsync(CancellationToken ct)
    {
        var notUploadedImages =
            viewModel.Images.SelfOrEmpty()
                .Select((x, i) => (x, i))
                .Where(x => x.x.State.GetOrDefault() != UploadingState.Done)
                .ToArray();

        // The index is the image's position among all images. For example, if image 0 is
        // already Done and images 1 and 2 are not, they are uploaded with indexes 1 and 2.
        // So on a retry the same image is sent under the same index.
        foreach (var (image, index) in notUploadedImages)
        {
            var file = fileUploadService.PrepareForUploading(image.Image.Value, bufferFolder);
            try
            {
                await file.UploadInto(getReferenceByIndex(index));
                image.State.OnNext(UploadingState.Done);
            }
            catch (Exception e)
            {
                image.State.OnNext(UploadingState.Error);
            }
        }
    }
}
