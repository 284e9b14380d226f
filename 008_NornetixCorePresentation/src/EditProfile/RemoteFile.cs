/*
 * Represents a file already hosted at FileUrl; UploadInto returns a completed task without sending
 * anything.
 */
using System.Threading.Tasks;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

namespace Nornetix.Core.Presentation.EditProfile
{
    public class RemoteFile : IFile
    {
        public RemoteFile(string fileUrl)
        {
            FileUrl = fileUrl;
        }

        public string FileUrl { get; }
        public Task UploadInto(IResourceReference resourceReference) => Task.CompletedTask;
    }
}
