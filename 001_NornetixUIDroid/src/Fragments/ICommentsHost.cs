/*
 * Contract for a host that supplies a comments view model to a given comments fragment and handles
 * that fragment closing.
 */
using Nornetix.Core.Presentation.Comments;
using Nornetix.UI.Droid.Activities.Base;

namespace Nornetix.UI.Droid.Fragments
{
    public interface ICommentsHost
    {
        CommentsViewModel GetCommentsCollectionFor(CommentsFragment fragment);
        void OnClose(CommentsFragment fragment);
    }
}
