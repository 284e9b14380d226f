/*
 * API-backed video that holds file content and metadata. PostMetadata and PutMetadata each return
 * an async method that sends the metadata, and the interface also covers attachment upload and
 * deletion.
 */
using System.Threading.Tasks;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface IApiVideo
{
    IFile Content { get; set; }
    VideoMetadata Metadata { get; set; }
    IAsyncMethod PutMetadata();
    IAsyncMethod PostMetadata();
    Task UploadAttachments();
    IAsyncMethod Delete();
}
