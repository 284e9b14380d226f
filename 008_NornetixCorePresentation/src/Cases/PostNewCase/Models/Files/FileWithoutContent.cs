/*
 * An IFile whose upload does nothing and completes at once.
 */
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public class FileWithoutContent : IFile
{
    public Task UploadInto(IResourceReference resourceReference) =>
        Task.CompletedTask;
}
