/*
 * Maps case images and videos onto generic MediaItem objects and reads their case fields back out.
 * The Create methods store case-specific values in a string-keyed Properties dictionary under the
 * key constants, and the getter extensions read them with GetProperty using the same keys. The
 * procedure number is written only when a procedure is passed in.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases
{
  public static class CaseMediaItemExtensions
  {
    /// <summary>
    /// These keys are shared by the Create methods that write the properties and the getters that
    /// read them, so renaming one breaks reading items built with the old key.
    /// </summary>
    public const string OperationTypeKey = "OperationType";
    public const string TimeShiftKey = "TimeShift";
    public const string DescriptionKey = "Description";
    public const string CommentsKey = "Comments";
    public const string ProcedureNumberKey = "ProcedureNumber";
    public const string VideoTypeKey = "VideoType";

    public static CaseProcedureItemType OperationType(this MediaItem item)
    {
      return item.GetProperty<CaseProcedureItemType>(OperationTypeKey);
    }

    public static TimeSpan? TimeShift(this MediaItem item)
    {
      return item.GetProperty<TimeSpan?>(TimeShiftKey);
    }

    public static string Description(this MediaItem item)
    {
      return item.GetProperty<string>(DescriptionKey);
    }

    public static string Comments(this MediaItem item)
    {
      return item.GetProperty<string>(CommentsKey);
    }
    
    public static int ProcedureNumber(this MediaItem item)
    {
      return item.GetProperty<int>(ProcedureNumberKey);
    }

    public static CaseVideoType VideoType(this MediaItem item)
    {
      return item.GetProperty<CaseVideoType>(VideoTypeKey);
    }
    
    /// <summary>
    /// Returns null for a null image, so callers can map optional images without checking first.
    /// </summary>
    public static MediaItem CreateImageMediaItem(this CaseImage image, CaseProcedure procedure = null)
    {
      if (image == null)
        return null;
      var properties = new Dictionary<string, object>();
      properties[OperationTypeKey] = image.OperationType;
      properties[DescriptionKey] = image.Description;
      properties[CommentsKey] = image.Comments;
      // The procedure is optional, and without one the ProcedureNumber key is left out of the
      // dictionary entirely.
      if (procedure != null)
        properties[ProcedureNumberKey] = procedure.Number;
      // The "image." prefix keeps ids distinct from video items: an image and a video both with Id
      // 5 become "image.5" and "video.5".
      return new MediaItem
      {
        Id = $"image.{image.Id}",
        Type = MediaItemType.Image,
        Url = image.Url,
        Properties = properties
      };
    }

    /// <summary>
    /// Mirrors CreateImageMediaItem, but stores VideoType in place of Comments and sets the item's
    /// Video content in place of a Url.
    /// </summary>
    public static MediaItem CreateVideoMediaItem(this CaseVideo video, CaseProcedure procedure = null)
    {
      if (video == null)
        return null;
      var properties = new Dictionary<string, object>();
      properties[OperationTypeKey] = video.OperationType;
      properties[DescriptionKey] = video.Description;
      properties[VideoTypeKey] = video.VideoType;
      if (procedure != null)
        properties[ProcedureNumberKey] = procedure.Number;
      return new MediaItem
      {
        Id = $"video.{video.Id}",
        Type = MediaItemType.Video,
        Video = video.Content,
        Properties = properties
      };
    }
  }
}
