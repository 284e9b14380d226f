/*
 * Records carrying a message's attached video references and a reply's text with an attachments
 * flag.
 */
using Nornetix.Core.Data.Cases.PostNewCase;

namespace Nornetix.Core.Data.Messages;

public record AttachedVideoReferences
{
    public ExternalVideoDetails[] Vimeo { get; set; }

    public ExternalVideoDetails[] Youtube { get; set; }

    /// <summary>
    /// Held as plain integers, not the detail objects used for Vimeo and Youtube.
    /// </summary>
    public int[] Quatavia { get; set; }
}

public record MessageReply
{
    public string Text { get; set; }

    public bool AttachmentsExpected { get; set; }
}
