/*
 * Defines the event data shapes: a full Event with its location, chairs, sessions, team,
 * attachments and resource links, and a lighter EventListItem whose methods classify an event
 * against a given time. Session counts add the session's own attachments to those of each of its
 * timeslots. Attachments groups linked items by kind. Collection properties are get-only and start
 * as empty lists, so callers fill them in place rather than replace them, while scalar and
 * reference properties stay default or null until set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Files;
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Data.Events;

public class Location
{
    public string Country { get; set; }

    public string State { get; set; }

    public string City { get; set; }

    public string PostalCode { get; set; }

    public string Address { get; set; }
}

public class Attachments
{
    public List<ObjectLink> Cases { get; } = new List<ObjectLink>();

    public List<ObjectLink> Videos { get; } = new List<ObjectLink>();

    public List<ObjectLink> Exams { get; } = new List<ObjectLink>();

    public List<ObjectLink> Topics { get; } = new List<ObjectLink>();

    public List<ObjectLink> Techniques { get; } = new List<ObjectLink>();

    public List<ObjectLink> Articles { get; } = new List<ObjectLink>();

    public List<Files.File> Documents { get; } = new List<Files.File>();

    public List<ExternalLink> Links { get; } = new List<ExternalLink>();

    /// <summary>
    /// True only when all eight lists are empty; a new Attachments instance returns true.
    /// </summary>
    public bool IsEmpty() => Cases.Count == 0 && Videos.Count == 0 && Exams.Count == 0 && Documents.Count == 0 && Topics.Count == 0 && Techniques.Count == 0 && Articles.Count == 0 && Links.Count == 0;
}

/// <summary>
/// Location and the six ResourceLink properties have no initializer and are null until assigned;
/// the four collections are always present.
/// </summary>
public class Event
{
    public string Id { get; set; }

    public int? CmeGroupId { get; set; }

    public string Name { get; set; }

    public string ShortName { get; set; }

    public string LogoUrl { get; set; }

    public string BackgroundUrl { get; set; }

    public string BackgroundColor { get; set; }

    public DateTime StartDate { get; set; }

    public DateTime EndDate { get; set; }

    public string About { get; set; }

    public string Description { get; set; }

    public string EventUrl { get; set; }

    public string RegistrationUrl { get; set; }

    public string WhoAttend { get; set; }

    public string WhyAttend { get; set; }

    public Location Location { get; set; }

    public string LocationMapUrl { get; set; }

    public List<ObjectLink> Chairs { get; } = new List<ObjectLink>();

    public List<Session> Sessions { get; } = new List<Session>();

    public List<UserInfo> Team { get; } = new List<UserInfo>();

    /// <summary>
    /// Get-only and created with the event, unlike Session.Attachments, which starts null.
    /// </summary>
    public Attachments Attachments { get; } = new Attachments();

    public ResourceLink CasesLink { get; set; }

    public ResourceLink VideosLink { get; set; }

    public ResourceLink CommentsLink { get; set; }

    public ResourceLink PollsLink { get; set; }

    public ResourceLink AttendeesLink { get; set; }

    public ResourceLink SponsorsLink { get; set; }
}

public class EventConnectionListItem
{
    public string Id { get; set; }

    public string Title { get; set; }

    public string ThumbnailUrl { get; set; }

    /// <summary>
    /// Get-only list that starts empty; items are added to it, not assigned.
    /// </summary>
    public IList<EventListItem> Events { get; } = new List<EventListItem>();
}

/// <summary>
/// Dates are DateTimeOffset here, while Event uses DateTime, so the DateTime helpers convert both
/// sides to UTC before comparing.
/// </summary>
public class EventListItem
{
    public string Id { get; set; }

    public EventType EventType { get; set; }

    public string Name { get; set; }

    public string ShortName { get; set; }

    public string City { get; set; }

    public DateTimeOffset StartDate { get; set; }

    public DateTimeOffset EndDate { get; set; }

    public string RegistrationUrl { get; set; }

    public string ThumbnailUrl { get; set; }

    public int VideosCount { get; set; }

    public int CasesCount { get; set; }

    /// <summary>
    /// Compares UTC calendar dates only, so an event starting later today is not upcoming, while
    /// one starting on the next UTC day is.
    /// </summary>
    public bool IsUpcoming(DateTime now)
    {
        var nowDate = now.ToUniversalTime().Date;
        return StartDate.ToUniversalTime().Date > nowDate;
    }

    /// <summary>
    /// Day-level and inclusive at both ends: an event that ends at any time on a given UTC date
    /// counts as live for that whole date.
    /// </summary>
    [Obsolete("Use DateTimeOffset overload.")]
    public bool IsLive(DateTime now)
    {
        var nowDate = now.ToUniversalTime().Date;
        var beginDate = StartDate.ToUniversalTime().Date;
        var endDate = EndDate.ToUniversalTime().Date;

        return beginDate <= nowDate && nowDate <= endDate;
    }

    /// <summary>
    /// Compares exact instants, inclusive at both ends; DateTimeOffset compares by UTC instant, so
    /// differing offsets give the same result.
    /// </summary>
    public bool IsLive(DateTimeOffset now)
    {
        return now >= StartDate && now <= EndDate;
    }

    /// <summary>
    /// Only the start date is consulted: this is true from the UTC day after StartDate onward, and
    /// EndDate plays no part.
    /// </summary>
    public bool IsPast(DateTime now)
    {
        var nowDate = now.ToUniversalTime().Date;
        var beginDate = StartDate.ToUniversalTime().Date;

        return nowDate > beginDate;
    }

    /// <summary>
    /// Takes the whole-day gap between UTC dates and clamps it at zero, so a start three UTC days
    /// ahead gives 3, and a start today or earlier gives 0.
    /// </summary>
    public int DaysLeft(DateTime now)
    {
        var nowDate = now.ToUniversalTime().Date;
        var startDate = StartDate.ToUniversalTime().Date;

        return Math.Max((startDate - nowDate).Days, 0);
    }

    /// <summary>
    /// Needs a non-empty RegistrationUrl and IsUpcoming, so registration counts as closed from the
    /// start's UTC date onward.
    /// </summary>
    public bool IsRegistrationOpen(DateTime now)
    {
        return !string.IsNullOrEmpty(RegistrationUrl) && IsUpcoming(now);
    }
}

public class Session
{
    public string Id { get; set; }

    public string Name { get; set; }

    public int DayNumber { get; set; }

    public bool EnableManualScheduling { get; set; }

    public TimeSpan? StartTime { get; set; }

    public TimeSpan? EndTime { get; set; }

    public string Location { get; set; }

    public ObjectLink Specialty { get; set; }

    public List<ObjectLink> Moderators { get; } = new List<ObjectLink>();

    /// <summary>
    /// Settable and not initialized, so it is null until assigned; the Get*Count methods below
    /// dereference it.
    /// </summary>
    public Attachments Attachments { get; set; }

    public List<Timeslot> Timeslots { get; } = new List<Timeslot>();

    public ResourceLink CasesLink { get; set; }

    public ResourceLink VideosLink { get; set; }

    /// <summary>
    /// The session's Attachments and each timeslot's Attachments must be set, or this throws.
    /// Example: 2 cases on the session and timeslots holding 1 and 3 give 6.
    /// </summary>
    public int GetCasesCount() => Attachments.Cases.Count + Timeslots.Sum(t => t.Attachments.Cases.Count);

    public int GetVideosCount() => Attachments.Videos.Count + Timeslots.Sum(t => t.Attachments.Videos.Count);

    public int GetDocumentsCount() => Attachments.Documents.Count + Timeslots.Sum(t => t.Attachments.Documents.Count);

    public int GetLinksCount() => Attachments.Links.Count + Timeslots.Sum(t => t.Attachments.Links.Count);
}
