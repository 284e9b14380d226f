/*
 * Placeholder video with no data, exposed as IVideo.Empty.
 */
namespace Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;

public class EmptyVideo : IVideo
{
}
