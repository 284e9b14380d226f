/*
 * Mutable record holding an uploaded video with the title and description the user gave it.
 */
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public record CustomVideoReference
{
        public IVideo Video { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
}
