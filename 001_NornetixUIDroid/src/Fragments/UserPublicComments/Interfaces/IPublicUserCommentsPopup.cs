/*
 * Contract for a public user comments popup to expose its user id.
 */
using Nornetix.Core.Presentation.Comments;

namespace Nornetix.UI.Droid.Fragments.UserPublicComments.Interfaces
{
    public interface IPublicUserCommentsPopup
    {
        string UserId { get; }
    }
}
