/*
 * Defines the user-profile data contracts: basic and extended profile fields, education,
 * affiliation, badge, social-media and meeting records, and lookup lists such as countries with
 * states, specialties, professional paths and levels, and time zones. The types are plain property
 * bags with mostly nullable references, so any section may be absent. ProfileUserInfo is the
 * aggregate that nests most of the record lists, and both it and UserBasicInfo carry a
 * UserProfessionalInfo. The only behavior is UserInfoExtensions, which builds display names from a
 * UserInfo.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Common;
using TimeZone = Nornetix.Core.Data.Users.TimeZone;

namespace Nornetix.Core.Data.Users;

public class AffiliationInfo
{
    public int HospitalId { get; set; }

    public string? HospitalPhoto { get; set; }

    public string? HospitalLogo { get; set; }

    public string? HospitalLocation { get; set; }

    public string? PhoneNumber { get; set; }

    public string? City { get; set; }

    public string? State { get; set; }

    public string? HospitalName { get; set; }

    public string? Country { get; set; }

    public bool IsPrimary { get; set; }

    public int HospitalUserId { get; set; }
}

public class CountryState
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public string? TwoLettersCode { get; set; }
}

/// <summary>
/// Same fields as CountryState plus the nested States list; States is nullable, so readers check it
/// before iterating.
/// </summary>
public class CountryWithStates
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public string? TwoLettersCode { get; set; }

    public List<CountryState>? States { get; set; }
}

public class MeetingInfo
{
    public int EventId { get; set; }

    public string? Name { get; set; }

    public string? LogoUrl { get; set; }

    public string? ThumbnailUrl { get; set; }

    public DateTime? Date { get; set; }
}

public class ProfessionalLevel
{
    public int Id { get; set; }

    public string? Name { get; set; }
}

/// <summary>
/// Nests its Pathways list; like States above it is nullable rather than guaranteed empty.
/// </summary>
public class ProfessionalPath
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public List<ProfessionalPathWay>? Pathways { get; set; }
}

public class ProfessionalPathWay
{
    public int Id { get; set; }

    public string? Name { get; set; }
}

/// <summary>
/// Aggregate profile payload in which every member is nullable, so readers handle a missing section
/// property by property.
/// </summary>
public class ProfileUserInfo
{
    public string[]? Expertise { get; set; }

    public string? Biography { get; set; }

    public string? Research { get; set; }

    public string? Volunteer { get; set; }

    public string? Address { get; set; }

    public string? CellPhone { get; set; }

    public string? OfficePhone { get; set; }

    public string? OfficeAddress { get; set; }

    public string? OfficeCity { get; set; }

    public string? OfficeState { get; set; }

    public string? OfficeZip { get; set; }

    public string? OfficeCountry { get; set; }

    public string? PersonalEmail { get; set; }

    public string? PracticeName { get; set; }

    public string? PracticeLogo { get; set; }

    public string? PracticeEmail { get; set; }

    public string? Website { get; set; }

    public string? Fax { get; set; }

    public int? TimeZoneId { get; set; }

    public string? IndustryType { get; set; }

    public Dictionary<int, int>? PointsAndRankInfo { get; set; }

    public List<UserBadge>? Badges { get; set; }

    public IList<SocialMediaLinkInfo>? SocialMediaLinks { get; set; }

    public IList<UserEducationInfo>? EducationInfo { get; set; }

    public IList<AffiliationInfo>? Affiliations { get; set; }

    public IList<MeetingInfo>? Meetings { get; set; }

    public UserProfessionalInfo? ProfessionalInfo { get; set; }

    public UserProfileTabsPrivacySetting? ProfileTabsPrivacySetting { get; set; }

    public UserProfileTabsAccessibilitySettings? ProfileTabsAccessibilitySettings { get; set; }
}

public class SocialMediaLinkInfo
{
    public int SocialMediaLinkId { get; set; }

    public int ItemId { get; set; }

    public int ItemTypeId { get; set; }

    public int SocialMediaTypeId { get; set; }

    public DateTime UpdatedOn { get; set; }

    public string? Link { get; set; }

    public string? Username { get; set; }

    // Stats section
    public int? Followers { get; set; }

    /// <summary>
    /// Nullable like Followers, so a missing statistic stays distinct from a count of zero.
    /// </summary>
    public int? Comments { get; set; }

    public string? RealUsername { get; set; }
}

public class TimeZone
{
    public int Id { get; set; }

    public string? Name { get; set; }
}

public class UserBadge
{
    public string? Country { get; set; }

    public BadgeType BadgeType { get; set; }

    public BadgeSpecialValue SpecialValue { get; set; }

    public ContributionPeriod Period { get; set; }

    public int Rank { get; set; }


    public bool IsBadgeRanking { get; set; }
}

/// <summary>
/// Groups the lookup lists in one object; Specialties maps an int id to a name, unlike the plain
/// string lists around it.
/// </summary>
public class UserBasicDataDictionaries
{
    public List<string>? Positions { get; set; }

    public Dictionary<int, string>? Specialties { get; set; }

    public List<string>? Subspecialties { get; set; }

    public List<CountryWithStates>? Countries { get; set; }

    public List<string>? Titles { get; set; }

    public List<ProfessionalPath>? ProfessionalPaths { get; set; }

    public List<ProfessionalLevel>? ProfessionalLevels { get; set; }

    public List<TimeZone>? Timezones { get; set; }

    public List<string>? IndustryTypes { get; set; }
}

/// <summary>
/// Specialty is a non-nullable int, so an unset value reads as 0, while Timezone and the two start
/// years are nullable and can hold no value at all.
/// </summary>
public class UserBasicInfo
{
    public string? UserTitle { get; set; }

    public string? FirstName { get; set; }

    public string? MiddleName { get; set; }

    public string? LastName { get; set; }

    public string? InformalName { get; set; }

    public string? Country { get; set; }

    public string? City { get; set; }
    public int? Timezone { get; set; }

    public string? PrimaryPracticeCountry { get; set; }

    public string? PrimaryPracticeCity { get; set; }

    public string? ProfilePicture { get; set; }

    public string? PersonalPhone { get; set; }

    public string? PersonalEmail { get; set; }

    public string? AccountEmail { get; set; }

    public string? Website { get; set; }

    public string? Subspecialty { get; set; }

    public int Specialty { get; set; }

    public string? Position { get; set; }

    public string? IndustryType { get; set; }
    public int? ClinicalPracticeStartYear { get; set; }

    public int? ResidencyStartYear { get; set; }

    public bool IsInPassGroup { get; set; }

    public bool IsAuthor { get; set; }

    public bool ShouldShowPeakPointsTab { get; set; }

    public bool ShouldShowCumulativeRadarTab { get; set; }

    public bool ShouldShowHospitalEditButton { get; set; }

    public UserProfessionalInfo? ProfessionalInfo { get; set; }
}

public class UserEducationalTypeInfo
{
    public EducationType Type { get; set; }

    public bool ShowFromNewSystem { get; set; }

    public string? Title { get; set; }

    public int ItemId { get; set; }

    public string? YearOfGraduationFromMedicalSchool { get; set; }
}

/// <summary>
/// YearOfGraduation is kept as text, not a number, so any parsing falls to the code that reads it.
/// </summary>
public class UserEducationInfo
{
    public int UserEducationId { get; set; }

    public string? School { get; set; }

    public string? Specialty { get; set; }

    public string? LogoUrl { get; set; }

    public string? SchoolUrl { get; set; }

    public EducationOrganizationType OrganizationType { get; set; }

    public EducationType EducationType { get; set; }

    public string? YearOfGraduation { get; set; }
}

/// <summary>
/// Shares the Id, Name and Logo shape with UserInternshipInfo and UserMedicalSchoolInfo, yet the
/// three stay separate types.
/// </summary>
public class UserFellowshipInfo
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public string? Logo { get; set; }
}

public class UserInfo
{
    public string? Id { get; set; }
    public string? FirstName { get; set; }

    public string? LastName { get; set; }

    public string? MiddleName { get; set; }

    public string? InformalName { get; set; }

    public string? ProfilePicture { get; set; }

    public string? Title { get; set; }

    public string? City { get; set; }

    public string? Country { get; set; }

    /// <summary>
    /// Typed non-nullable but initialized with null!, so it is null until assigned; SpecialtyId
    /// holds a separate integer identifier.
    /// </summary>
    public string Specialty { get; set; } = null!;

    public string? Position { get; set; }

    public Level? Level { get; set; }

    public ProfessionalLevel? ProfessionalLevel { get; set; }

    public string? AccountEmail { get; set; }

    public int SpecialtyId { get; set; }

    public ProfileUserInfo? UserProfileInfo { get; set; }
}

public static class UserInfoExtensions
{
    public static string GetNameWithTitle(this UserInfo user)
    {
        // Adds ", " and the title only when Title is non-empty; e.g. FirstName "A", LastName "B",
        // Title "C" gives "A B, C", and an empty or null title gives "A B".
        var title = string.IsNullOrEmpty(user.Title) ? string.Empty : ", " + user.Title;
        return user.FirstName + " " + user.LastName + title;
    }

    public static string GetFullName(this UserInfo user)
    {
        // Same join as GetNameWithTitle without the title; null parts concatenate as empty, so a
        // null FirstName gives " B" with a leading space.
        return user.FirstName + " " + user.LastName;
    }
}

public class UserInternshipInfo
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public string? Logo { get; set; }
}

public class UserMedicalSchoolInfo
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public string? Logo { get; set; }
}
