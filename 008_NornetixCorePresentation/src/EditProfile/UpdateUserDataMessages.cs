/*
 * Messages sent between view models when parts of the user profile change. Messages derived from
 * BaseUpdateProfileMessage carry the updated UserInfo, and those implementing IUpdateProfileFile
 * carry a file URL. TagsHasBeenUpdatedMessage, for example, is sent by UpdateTagsViewModel after a
 * successful save.
 */
namespace Nornetix.Core.Presentation.EditProfile;

using Core.Data.Users;

/// <summary>
/// Base for messages that carry the updated UserInfo so receivers can refresh from it.
/// </summary>
public class BaseUpdateProfileMessage
{
    public UserInfo Profile { get; set; }
}

public class BasicProfileDataHasBeenUpdatedMessage : BaseUpdateProfileMessage
{
}

public class HospitalHasBeenAddedMessage : BaseUpdateProfileMessage
{
}

public class TagsHasBeenUpdatedMessage : BaseUpdateProfileMessage
{
}

public class BioHasBeenUpdatedMessage : BaseUpdateProfileMessage
{
}

public class PrimaryPracticeHasBeenUpdatedMessage : IUpdateProfileFile
{
    public string FileUrl { get; set; }
}

public class EducationHasBeenUpdatedMessage
{
}

public class SocialMediaHasBeenUpdatedMessage
{
}

public class ProfilePhotoHasBeenUpdatedMessage : IUpdateProfileFile
{
    public string FileUrl { get; set; }
}

public class PrimaryPracticeLogoHasBeenSelectedMessage : IUpdateProfileFile
{
    public string FileUrl { get; set; }
}
