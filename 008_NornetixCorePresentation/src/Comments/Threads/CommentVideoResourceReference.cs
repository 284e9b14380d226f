/*
 * Identifies one video attached to a comment and round-trips it as a "commentId_videoId" string.
 * The string constructor splits on underscores and reads both ids back. Unlike the image
 * reference, the URI ends with the video id.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CommentVideoResourceReference : IResourceReference
{
  private readonly int commentId;
  private readonly string videoId;
  private readonly ITenantProvider tenantProvider;

  public CommentVideoResourceReference(int commentId, string videoId, ITenantProvider tenantProvider = null)
  {
    this.commentId = commentId;
    this.videoId = videoId;
    this.tenantProvider = tenantProvider.SelfOrResolve();
  }

  public CommentVideoResourceReference(string serializedValue, ITenantProvider tenantProvider = null)
  {
    this.tenantProvider = tenantProvider.SelfOrResolve();

    // For example "42_9" gives comment 42 and video "9"; a value with no underscore fails on
    // parts[1], and any text after a second underscore is dropped.
    var parts = serializedValue.Split("_");
    this.commentId = new CrossCutting.Data.Primitives.IntFromString(parts[0]).Int;
    this.videoId = parts[1];
  }

  public Uri GetAssociatedUri() =>
      new($"{AppConfig.BaseUrl}{this.tenantProvider.SelfOrResolve().Current.Id}/api/comments/{this.commentId}/attachments/videos/{this.videoId}");

  public string Serialize() => $"{commentId}_{videoId}";
}
