using Nornetix.Core.Presentation.Comments;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Fragments.Comments
{
    /// <summary>
    /// A group's discussion thread (the group home's announcements): its comments, and the comment
    /// input unless the thread is read-only.
    /// </summary>
    [NavigatableFragment(typeof(CommentThreadViewModel))]
    [KeepModelAlive]
    public class CommentThreadFragment : CommentThreadFragmentBase<CommentThreadViewModel>
    {
    }
}
