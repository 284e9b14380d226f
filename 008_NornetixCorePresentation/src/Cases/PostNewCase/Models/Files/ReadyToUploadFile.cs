/*
 * A local file at a stored path that can be uploaded to the URI of a given resource reference,
 * using the file upload service.
 */
using Nornetix.CrossCutting;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

/// <inheritdoc/>
public class ReadyToUploadFile : IFile
{
    private readonly IFilePath path;
    private readonly IFileUploadService fileUploadService;

    /// <inheritdoc />
    public ReadyToUploadFile(IFilePath path, IFileUploadService fileUploadService = null)
    {
        this.path = path;
        this.fileUploadService = fileUploadService.SelfOrResolve();
    }

    /// <inheritdoc />
    public Task UploadInto(IResourceReference resourceReference)
    {
        // The upload-and-delete call is wrapped with FailSafe and WithLogging, and the task
        // InvokeAsync returns goes back to the caller.
        return fileUploadService.UploadAndDeleteFile(resourceReference.GetAssociatedUri(), path.Value)
            .FailSafe()
            .WithLogging()
            .InvokeAsync();
    }
}
