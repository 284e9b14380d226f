/*
 * Record that carries a single flag marking a comment as an announcement.
 */
namespace Nornetix.Core.DataContracts.Comments;

public record UserCommentInfo
{

    public bool IsAnnouncement { get; set; }
}
