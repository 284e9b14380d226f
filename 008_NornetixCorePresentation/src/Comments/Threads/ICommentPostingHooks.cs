/*
 * Lets a caller run work at named stages of posting a comment, passing each step with a context
 * that may carry the comment's id.
 */
namespace Nornetix.Core.Presentation.Comments.Threads;

public interface ICommentPostingHooks
{
    public enum Step
    {
        BeforeAll,
        BeforePrepare,
        Prepared,
        PrepareSkipped,

        BeforeAttachmentsProcessed,
        AttachmentsProcessed,
        AttachmentsSkipped,

        BeforePublish,
        Published
    }
    
    public record Context
    {
        public int? CommentId { get; set; }

        public Context() {}
        /// <summary>
        /// The id is nullable, so a context can exist before the comment has an id.
        /// </summary>
        public Context(int? id) => CommentId = id;
    }

    Task Process(Step step, Context context);

}
