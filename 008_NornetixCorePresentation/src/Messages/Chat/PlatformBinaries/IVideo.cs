/*
 * Marker interface for videos, with a shared empty placeholder and a video given by a file path
 * that is also an IFilePath.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

namespace Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;

public interface IVideo
{
    public static IVideo Empty { get; } = new EmptyVideo();
}

public class VideoFromPath : IVideo, IFilePath
{
    public VideoFromPath(string path)
    {
        Value = path;
    }

    public string Value { get; }
}
