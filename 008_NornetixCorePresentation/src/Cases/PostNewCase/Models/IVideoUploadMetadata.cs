/*
 * Read-only title and description for an uploaded video.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public interface IVideoUploadMetadata
{
    string Title { get; }
    string Description { get; }
}
