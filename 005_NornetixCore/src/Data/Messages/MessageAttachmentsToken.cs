/*
 * Pairs a message id with a comment id in one small record.
 */
namespace Nornetix.Core.Data.Messages
{
    public record MessageAttachmentsToken
    {
        public int MessageId { get; set; }
        public int CommentId { get; set; }
    }
}
