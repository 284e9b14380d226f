/*
 * Identifies one image attached to a comment and round-trips it as a "commentId_imageId" string.
 * The string constructor splits on underscores and reads both ids back; the URI points at the
 * comment's image collection and leaves out the image id.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CommentImageResourceReference : IResourceReference
{
  private readonly int commentId;
  private readonly string imageId;
  private readonly ITenantProvider tenantProvider;

  public CommentImageResourceReference(int commentId, string imageId, ITenantProvider tenantProvider = null)
  {
    this.commentId = commentId;
    this.imageId = imageId;
    this.tenantProvider = tenantProvider.SelfOrResolve();
  }

  public CommentImageResourceReference(string serializedValue, ITenantProvider tenantProvider = null)
  {
    this.tenantProvider = tenantProvider.SelfOrResolve();

    // For example "42_7" gives comment 42 and image "7"; a value with no underscore fails on
    // parts[1], and any text after a second underscore is dropped.
    var parts = serializedValue.Split("_");
    this.commentId = new CrossCutting.Data.Primitives.IntFromString(parts[0]).Int;
    this.imageId = parts[1];
  }

  /// <summary>
  /// The tenant id is read when the URI is built, not when the reference was created.
  /// </summary>
  public Uri GetAssociatedUri() =>
      new($"{AppConfig.BaseUrl}{this.tenantProvider.SelfOrResolve().Current.Id}/api/comments/{this.commentId}/attachments/images");

  public string Serialize() => $"{commentId}_{imageId}";
}
