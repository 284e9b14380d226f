/*
 * Defines the video brief, its playable content and a pair of listing URLs, and maps external
 * video details into a brief. CreateFrom and the ToBrief extension produce the same result: title,
 * description, channel and post time are copied, the view count is cast to int, speciality, topic
 * and rating start as new empty objects, and the content is marked as YouTube with the external
 * video id as both Identifier and Id.
 */
using System;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Content;
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Data.Videos;

public class VideoBrief
{
    /// <summary>
    /// A single shared instance with every member at its default; its properties stay settable, so
    /// any change to it is seen by every holder of Undefined.
    /// </summary>
    public static readonly VideoBrief Undefined = new();

    public string? Id { get; set; }

    public string? Title { get; set; }

    public string? Body { get; set; }

    public DateTime? CreatedOn { get; set; }

    public VideoContent? Content { get; set; }

    public ObjectLink? Speciality { get; set; }

    public ObjectLink? Topic { get; set; }

    public string? Category { get; set; }

    public RatingValue? Rating { get; set; }

    public int ViewsCount { get; set; }

    public ObjectLink GetLink()
    {
        // The null-forgiving operators only silence the compiler; a null Id or Title reaches the
        // ObjectLink constructor unchanged.
        return new ObjectLink(Id!, Title!);
    }

    /// <summary>
    /// The explicit (int) cast narrows ViewCount to fit the int property, and VideoLink fills both
    /// Link and EmbeddedUrl.
    /// </summary>
    public static VideoBrief CreateFrom(ExternalVideoDetails externalVideo)
    {
        return
            new VideoBrief
            {
                Title = externalVideo.Title,
                Speciality = new ObjectLink(),
                Body = externalVideo.Description,
                Category = externalVideo.ChannelName,
                CreatedOn = externalVideo.PostedAt,
                Rating = new RatingValue(),
                ViewsCount = (int)externalVideo.ViewCount,
                Topic = new ObjectLink(),
                Content =
                    new VideoContent
                    {
                        ThumbnailUrl = externalVideo.ThumbnailUrl,
                        EmbeddedUrl = externalVideo.VideoLink,
                        Link = externalVideo.VideoLink,
                        Type = VideoType.YouTube,
                        Identifier = externalVideo.VideoId,
                        Id = externalVideo.VideoId
                    }
            };
    }
}

public static class VideoBriefExtensions
{
    /// <summary>
    /// Same mapping as VideoBrief.CreateFrom, field for field, so a change to one must be copied to
    /// the other for both to keep returning equal briefs.
    /// </summary>
    public static VideoBrief ToBrief(this ExternalVideoDetails self)
    {
        return
            new VideoBrief
            {
                Title = self.Title,
                Speciality = new ObjectLink(),
                Body = self.Description,
                Category = self.ChannelName,
                CreatedOn = self.PostedAt,
                Rating = new RatingValue(),
                ViewsCount = (int)self.ViewCount,
                Topic = new ObjectLink(),
                Content = new VideoContent
                {
                    ThumbnailUrl = self.ThumbnailUrl,
                    EmbeddedUrl = self.VideoLink,
                    Link = self.VideoLink,
                    Type = VideoType.YouTube,
                    Identifier = self.VideoId,
                    Id = self.VideoId
                }
            };
    }
}

public class VideoContent
{
    public string? Id { get; set; }

    public string? ThumbnailUrl { get; set; }

    public VideoType Type { get; set; }

    public string? Identifier { get; set; }

    public string? Link { get; set; }

    public string? EmbeddedUrl { get; set; }
}

/// <summary>
/// Holds two optional URIs, both nullable, so either may be absent.
/// </summary>
public class VideoSet
{
    public Uri? ListingUrl { get; set; }

    public Uri? BreakdownUrl { get; set; }
}
