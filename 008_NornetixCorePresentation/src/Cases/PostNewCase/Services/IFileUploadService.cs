/*
 * Prepares images or videos in a folder as IFile objects. UploadAndDeleteFile returns an async
 * method that takes a resource Uri and a local file path.
 */
using System;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Services;

public interface IFileUploadService
{
    IAsyncMethod UploadAndDeleteFile(Uri resourceUri, string filePath);

    IFile PrepareForUploading(IImage image, IFolderPath folder);
    IFile PrepareForUploading(IVideo video, IFolderPath folder);
}
