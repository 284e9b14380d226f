/*
 * Defines the data shapes for evidence list entries: an abstract base with id, item kind,
 * speciality and topic, a post entry that extends it with publication, rating, vote and tagging
 * details plus a list of images, and an image record. The only behavior is turning a post into an
 * ObjectLink.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Evidence;

/// <summary>
/// Abstract, so only subclasses such as PostItem can be created; nothing here ties ItemType to the
/// subclass, so whoever builds the entry sets it.
/// </summary>
public abstract class EvidenceItem
{
    public int Id { get; set; }
    public EvidenceListItemEnum ItemType { get; set; }
    public Data.Common.ObjectLink? Speciality { get; set; }
    public int? TopicId { get; set; }
    public string? TopicTitle { get; set; }
}

public class Image
{
    public int ImageId { get; set; }
    public string? Title { get; set; }
    public string? Summary { get; set; }
    public string? Description { get; set; }
    public string? Source { get; set; }
    public string? Filename { get; set; }
    public int ImageOrder { get; set; }
    public bool IsPrimary { get; set; }
}

public class PostItem : EvidenceItem
{
    public string? PubmedId { get; set; }
    public int PostId { get; set; }
    public Data.Articles.JournalClub? JournalClub { get; set; }
    public string? FreePdfLink { get; set; }
    public string? Title { get; set; }
    public string? JournalPostAuthors { get; set; }
    public string? JournalName { get; set; }
    public List<Image>? Images { get; set; }
    public bool? Tested { get; set; }
    public DateTime? PubDate { get; set; }
    public int Responses { get; set; }
    public int AverageRating { get; set; }
    public EvidenceUserVoteState UserVoteState { get; set; }
    public string? EFootPrintValueFor { get; set; }
    public int? SmProgress { get; set; }

    public bool? Tagged { get; set; }
    public Data.Evidence.EvidenceTypeEnum? EvidenceTypeId { get; set; }
    public string? EvidenceTag { get; set; }

    /// <summary>
    /// Builds the link from PostId, not the inherited Id; e.g. PostId 42 gives Id "42", and a null
    /// Title passes through as null.
    /// </summary>
    public Data.Common.ObjectLink GetLink()
    {
        return new Data.Common.ObjectLink { Id = PostId.ToString(), Title = Title };
    }
}
