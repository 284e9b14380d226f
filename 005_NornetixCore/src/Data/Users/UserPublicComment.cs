using Nornetix.Core.Data.Comments;

namespace Nornetix.Core.Data.Users;

/// <summary>
/// A public comment of a user; Target is the content it was made on.
/// </summary>
public class UserPublicComment
{
    public string? Text { get; set; }

    public DateTime Date { get; set; }

    public string? UserFirstName { get; set; }

    public string? UserLastName { get; set; }

    public string? ProfilePicture { get; set; }

    public string? CaseId { get; set; }

    public ContentLink Target { get; set; }

    public int UserId { get; set; }

    public int CommentId { get; set; }
}
