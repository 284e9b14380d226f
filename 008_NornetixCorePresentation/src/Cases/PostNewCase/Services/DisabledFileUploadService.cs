/*
 * Implements the file upload service without uploading anything. The upload call ignores the URI
 * and path and returns what IAsyncMethod.Create produces. Both preparation overloads return
 * IFile.Empty, whatever image or video and folder they are given.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Services;

public class DisabledFileUploadService : IFileUploadService
{
    public IAsyncMethod UploadAndDeleteFile(Uri resourceUri, string filePath)
    {
        return IAsyncMethod.Create();
    }

    public IFile PrepareForUploading(IImage image, IFolderPath folder)
    {
        return IFile.Empty;
    }

    public IFile PrepareForUploading(IVideo video, IFolderPath folder)
    {
        return IFile.Empty;
    }
}
