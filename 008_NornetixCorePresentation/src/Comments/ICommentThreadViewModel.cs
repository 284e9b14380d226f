/*
 * Comment thread screen with composite titles, a subtitle and tracking. It exposes a read-only
 * flag, the thread and its input form.
 */
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Comments;

public interface ICommentThreadViewModel : IScreen, ICompositeTitleProvider, ITitleProvider, ISubtitleProvider, ITrackable
{
    bool ReadOnly { get;  }

    CommentThread Thread { get; }
    CommentInputForm Form { get; }
}
