/*
 * Declares shared data contracts: external links, index and landing data, membership and user
 * properties, site settings, user briefs and dashboard activity counts. Most types are plain
 * property bags, and behavior is limited to small helpers. ResourceLink stores loosely typed
 * values in its Meta dictionary and reads them back through typed getters, and
 * ResourceLinkExtensions fixes the key names for count, read-only and announcement flags. ObjectId
 * checks whether an identity is usable, and the brief types convert themselves into ObjectLink
 * values.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Data.StudyPlans;
using Nornetix.Core.DataContracts;

namespace Nornetix.Core.Data;

public class ExternalLink
{
    public string? Id { get; set; }

    public string? Title { get; set; }

    public string? Url { get; set; }

    public ExternalLinkType Type { get; set; }

    public ExternalLinkWebsite? Website { get; set; }
}

public class ExternalLinkWebsite
{
    public string? Id { get; set; }
    public string? Title { get; set; }
    public string? LogoUrl { get; set; }
}

public class FeaturedLogo
{
    public string? ImageUrl { get; set; }

    public string? Description { get; set; }

    public string? LinkUrl { get; set; }

    public int ItemId { get; set; }

    public int ItemTypeId { get; set; }
}

/// <summary>
/// The four lists are get-only and created empty, so they are never null and callers add to them in
/// place rather than replacing them.
/// </summary>
public class Index
{
    public List<ResourceIdentifierObject> FeaturedItems { get; } = new();

    public List<ResourceIdentifierObject> Items { get; } = new();

    public List<GroupListItem> Groups { get; } = new();

    public List<EventListItem> Events { get; } = new();
}

public class LandingPage
{
    public Uri? Url { get; set; }
}

public class Membership
{
    public IList<string>? Permissions { get; set; }

    public UserProperties? Properties { get; set; }
}

public class UserProperties
{
    public IList<string>? Traits { get; set; }

    public ObjectLink? PrimaryPassGroup { get; set; }

    public PassProperties? Pass { get; set; }

    /// <summary>
    /// Typed non-nullable but initialized with null!, so it stays null until a caller assigns it,
    /// despite the declared type.
    /// </summary>
    public ProductStatus ProductStatus { get; set; } = null!;

    public SmartLearningProperties? SmartLearning { get; set; }

    public PrimaryStudyPlan? PrimaryStudyPlan { get; set; }
}

public class SmartLearningProperties
{
    public bool Allowed { get; set; }
    public bool Enabled { get; set; }
    public bool Genetic { get; set; }
    /// <summary>
    /// True only when both flags are set; e.g. Allowed true with Enabled false gives false.
    /// </summary>
    public bool AllowedAndEnabled => Allowed && Enabled;
}

public class PrimaryStudyPlan
{
    public ObjectLink? Group { get; set; }

    public ObjectLink? Plan { get; set; }
}

/// <summary>
/// A readonly record struct, so equality compares ItemId, ItemGuid and ItemType by value, and Empty
/// equals default(ObjectId).
/// </summary>
public readonly record struct ObjectId
{
    public static readonly ObjectId Empty = new();

    public int ItemId { get; init; }

    public Guid ItemGuid { get; init; }

    public ItemType ItemType { get; init; }

    public bool IsValid()
    {
        // Requires at least one non-default identifier and a type other than NotSet; e.g. ItemId 0
        // with a non-empty Guid and a set type passes, ItemId 5 with NotSet fails, and Empty fails
        // because both identifiers are default.
        return (ItemId != 0 || ItemGuid != Guid.Empty) && ItemType != ItemType.NotSet;
    }
}

public class ObjectResult
{
    public string? Id { get; set; }
}

public class PracticeBrief
{
    public string? Id { get; set; }

    public string? Name { get; set; }

    public ObjectLink AsObjectLink()
    {
        // The null-forgiving operators only silence the compiler; a null Id or Name is handed to
        // the ObjectLink constructor as is.
        return new ObjectLink(Id!, Name!);
    }
}

public class ProductStatus
{
    public bool IsForAdmin { get; set; }

    public bool IsSmall { get; set; }

    public VcStatusTypeEnum StatusType { get; set; }

    public PremiumMembershipTypeEnum Tier { get; set; }

    public string? ProductName { get; set; }

    public DateTime? EndDate { get; set; }
}

public class ResourceIdentifierObject
{
    public string? Type { get; set; }

    public string? Id { get; set; }

    public Dictionary<string, object>? Meta { get; set; }
}

/// <summary>
/// Href is fixed by the constructor, and Meta is get-only and starts empty, so extra attributes are
/// added to it in place and read back through the GetMeta helpers.
/// </summary>
public class ResourceLink
{
    public ResourceLink(Uri href)
    {
        Href = href;
    }

    public Uri Href { get; }

    public string? Title { get; set; }

    public Dictionary<string, object> Meta { get; } = new();

    /// <summary>
    /// Reads the "Type" meta entry, so it stays null until that key is added.
    /// </summary>
    public string? Type => GetMetaString("Type");

    public string? GetMetaString(string key)
    {
        // A missing key gives null; a present value goes through Convert.ToString, so a stored
        // null comes back as an empty string rather than null.
        return Meta.TryGetValue(key, out var v)
            ? Convert.ToString(v)
            : null;
    }

    public int GetMetaInt(string key, int defaultValue = default)
    {
        // A missing key returns defaultValue, but a present value must convert: a stored 7L or "7"
        // gives 7, a stored null gives 0, and non-numeric text throws FormatException.
        return Meta.TryGetValue(key, out var v)
            ? Convert.ToInt32(v)
            : defaultValue;
    }

    public bool GetMetaBool(string key, bool defaultValue = default)
    {
        // Same pattern for booleans: "true" or true gives true, a non-zero number gives true, and
        // unrecognized text throws FormatException.
        return Meta.TryGetValue(key, out var v)
            ? Convert.ToBoolean(v)
            : defaultValue;
    }
}

/// <summary>
/// Named accessors over ResourceLink.Meta; each returns 0 or false when its key is absent, so these
/// key strings must match the ones written into Meta.
/// </summary>
public static class ResourceLinkExtensions
{
    public static int GetCount(this ResourceLink link)
    {
        return link.GetMetaInt("Count");
    }

    public static bool IsReadOnly(this ResourceLink link)
    {
        return link.GetMetaBool("ReadOnly");
    }

    public static bool IsAnnouncementsAllowed(this ResourceLink link)
    {
        return link.GetMetaBool("AnnouncementsAllowed");
    }
}

public class SiteSpecification
{
    public string? SiteId { get; set; }

    public IList<ObjectLink>? Specialties { get; set; }

    public IList<string>? Resources { get; set; }

    public ColorSet? Colors { get; set; }

    public string? VirtualCurriculumProductLink { get; set; }
    public bool SupportsCME { get; set; }
}

public class UserBrief
{
    public string? Id { get; set; }

    public string? FirstName { get; set; }

    public string? LastName { get; set; }

    public string? ProfilePicture { get; set; }

    public FeaturedLogo? Logo { get; set; }

    public ObjectLink AsObjectLink()
    {
        // Joins the names with one space, and null parts concatenate as empty, e.g. FirstName "A"
        // with a null LastName gives "A " with a trailing space.
        return new ObjectLink(Id!, FirstName + " " + LastName);
    }
}

public class UserDashboard
{
    public ProgressTrack? Track { get; set; }

    public ActivityInfo? Learning { get; set; }

    public ActivityInfo? Reinforcement { get; set; }

    public ActivityInfo? CardsLearning { get; set; }

    public ActivityInfo? CardsReinforcement { get; set; }

    public ActivityInfo? Cards { get; set; }

    public ActivityInfo? Questions { get; set; }

    public SessionsInfo? GeneticSessions { get; set; }
}

/// <summary>
/// Counts for one activity kind within Window, split into scheduled, completed and optional flags
/// per content type, plus the links used to start, repeat or open that work.
/// </summary>
public class ActivityInfo
{
    public TimeFrame? Window { get; set; }

    public int ScheduledActivitiesCount { get; set; }

    public int CompletedActivitiesCount { get; set; }


    public int ScheduledQuestionsCount { get; set; }

    public int CompletedQuestionsCount { get; set; }

    public bool QuestionsOptional { get; set; }


    public int ScheduledCardsCount { get; set; }

    public int CompletedCardsCount { get; set; }

    public bool CardsOptional { get; set; }


    public int ScheduledArticlesCount { get; set; }

    public int CompletedArticlesCount { get; set; }

    public bool ArticlesOptional { get; set; }


    public int ScheduledVideosCount { get; set; }

    public int CompletedVideosCount { get; set; }

    public bool VideosOptional { get; set; }


    public int ScheduledCasesCount { get; set; }

    public int CompletedCasesCount { get; set; }

    public bool CasesOptional { get; set; }


    public int ScheduledExamsCount { get; set; }

    public int CompletedExamsCount { get; set; }

    public bool ExamsOptional { get; set; }

    public Items LearningQuestions { get; set; }
    public Items ReinforcementQuestions { get; set; }
    public Items LearningCards { get; set; }
    public Items ReinforcementCards { get; set; }

    /// <summary>
    /// A struct, so the properties above return copies; assigning info.LearningQuestions.Scheduled
    /// does not compile, and the whole value must be replaced instead.
    /// </summary>
    public struct Items
    {
        public int Scheduled { get; set; }
        public int Completed { get; set; }
        public bool Optional { get; set; }

        /// <summary>
        /// Computed on each read, not stored: Scheduled 10 and Completed 7 give 3, and nothing
        /// clamps it, so it goes negative when Completed exceeds Scheduled.
        /// </summary>
        public int Due => Scheduled - Completed;
    }

    public int Completion { get; set; }

    public int Progress { get; set; }


    public ResourceLink? SmartTestStartLink { get; set; }

    public ResourceLink? SmartTestRepeatLink { get; set; }


    public ResourceLink? TakeCardsLink { get; set; }

    public ResourceLink? RetakeCardsLink { get; set; }


    public ResourceLink? QuestionsLink { get; set; }

    public ResourceLink? CardsLink { get; set; }

    public StudyPlanDayLink? StudyPlanDayLink { get; set; }
}

public class ProgressTrack
{
    public DateTime Date { get; set; }

    public UserStudyPlanInfo? Plan { get; set; }

    public ObjectLink? Group { get; set; }

    public int Completion { get; set; }

    public int ExpectedCompletion { get; set; }

    public int Mastery { get; set; }
}

/// <summary>
/// Start and End are set only by the constructor and cannot change afterwards; their order is not
/// checked.
/// </summary>
public class TimeFrame
{
    public TimeFrame(DateTime start, DateTime end)
    {
        Start = start;
        End = end;
    }

    public DateTime Start { get; }

    public DateTime End { get; }
}

public class SessionsInfo
{
    public bool NoStudyPlan { get; set; }
    public LearningStats? Statistics { get; set; }
}
