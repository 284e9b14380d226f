using Nornetix.Core.Data.OfflineContent;

namespace Nornetix.Core.BusinessLogic.Responses
{
    /// <summary>
    /// Reads the downloaded topics pack: the platform side parses the pack's head from the stream,
    /// leaving the stream where the topics' content starts.
    /// </summary>
    public interface IOfflineContentResponse
    {
        TopicsContent PrepareTopicsHtmlResponse(Stream stream);
    }
}
