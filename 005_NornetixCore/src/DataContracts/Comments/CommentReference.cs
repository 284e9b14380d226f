/*
 * Refers to a comment by an integer Id, unlike CommentContract's string Id.
 */
namespace Nornetix.Core.DataContracts.Comments
{
    public class CommentReference
    {
        public int Id { get; set; }
    }
}
