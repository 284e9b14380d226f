/*
 * Host contract that gives a user public comments fragment its comments view model and is told
 * when that fragment closes.
 */
using Nornetix.Core.Presentation.Comments;
using Nornetix.UI.Droid.Activities.Base;

namespace Nornetix.UI.Droid.Fragments.UserPublicComments.Interfaces
{
    public interface IUserPublicCommentsHost
    {
        UserPublicCommentsViewModel GetCommentsCollectionFor(UserPublicCommentsFragmentBase fragment);
        void OnClose(UserPublicCommentsFragmentBase fragment);
    }
}
