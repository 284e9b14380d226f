/*
 * Implements IApiVideo without any server traffic. Metadata always reads null and drops writes,
 * Content is only stored, and the upload task is already complete. The remaining operations return
 * IAsyncMethod.Create() built with no work.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public class NotSupportedApiVideo : IApiVideo
    {
        public IFile Content { get; set; }

        public VideoMetadata Metadata { get => null; set { } }

        public IAsyncMethod PutMetadata()
        {
            return IAsyncMethod.Create();
        }

        public IAsyncMethod PostMetadata()
        {
            return IAsyncMethod.Create();
        }

        public Task UploadAttachments()
        {
            return Task.CompletedTask;
        }

        public IAsyncMethod Delete()
        {
            return IAsyncMethod.Create();
        }
    }
}
