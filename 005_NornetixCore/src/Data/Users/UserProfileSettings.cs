namespace Nornetix.Core.Data.Users;

public class UserProfessionalInfo
{
    public int ProfessionalPathId { get; set; }

    public int ProfessionalLevelId { get; set; }
}

/// <summary>
/// Who may see each profile tab, as UserProfilePrivacyLevel numbers.
/// </summary>
public class UserProfileTabsPrivacySetting
{
    public int CommentsTabSetting { get; set; }

    public int PublicationsTabSetting { get; set; }
}

/// <summary>
/// Which tabs the viewed profile shows.
/// </summary>
public class UserProfileTabsAccessibilitySettings
{
    public bool ShouldShowPublicationsTab { get; set; }

    public bool ShouldShowCommentsTab { get; set; }

    public bool ShouldShowLearningTab { get; set; }

    public bool ShouldShowTeachingTab { get; set; }

    public bool ShouldShowCareTab { get; set; }

    public bool ShouldShowEditorialTab { get; set; }
}
