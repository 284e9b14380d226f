/*
 * Holds a video attached to a reply from one of four sources. It counts as custom when CustomVideo
 * is set.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Data.Videos;
using CustomVideoReference = Nornetix.Core.Presentation.Cases.PostNewCase.CustomVideoReference;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply;

public record VideoReference
{
    public VideoBrief QuataviaVideo { get; set; }
    public ExternalVideoDetails YoutubeVideo { get; set; }
    public ExternalVideoDetails VimeoVideo { get; set; }
    public CustomVideoReference CustomVideo { get; set; }
}
