/*
 * Comment settings; replies are shown unless ShowReply is set to false.
 */
namespace Nornetix.Core.Presentation.Comments.Threads
{
    public class CommentsConfiguration
    {
        public bool ShowReply { get; set; } = true;
    }
}
