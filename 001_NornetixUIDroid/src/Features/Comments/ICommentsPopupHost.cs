/*
 * Lets a popup fragment's host supply its view model and optionally react to closing.
 */
using Nornetix.Core.Presentation.Comments.Threads;

namespace Nornetix.UI.Droid.Features.Comments;

public interface ICommentsPopupHost
{
    CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment);
    void OnClose(CommentsPopupFragment fragment) { }
}
