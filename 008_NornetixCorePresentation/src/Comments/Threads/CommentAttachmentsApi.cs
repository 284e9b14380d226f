/*
 * Ties attachment operations to one comment. Each method forwards to the comments API with the
 * tenant id read from the provider at call time and the comment id fixed at construction. Image
 * and video references are built from the same comment id, with the numeric media id turned into a
 * string.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CommentAttachmentsApi(IApiService api, ITenantProvider tenantProvider, int commentId) : IAttachmentsApi
{
  public Task AttachCases(int[] casesIds, CancellationToken ct) => api.Comments.AttachCases(tenantProvider.Current.Id, commentId, casesIds, ct);
  public Task AttachPolls(Data.Cases.PostNewCase.Poll[] polls, CancellationToken ct) => api.Comments.AttachPolls(tenantProvider.Current.Id, commentId, polls, ct);
  public Task AttachEvidences(string[] evidences, CancellationToken ct) => api.Comments.AttachEvidences(tenantProvider.Current.Id, commentId, evidences, ct);
  public Task AttachVideoReferences(AttachedVideoReferences references, CancellationToken ct) => api.Comments.AttachVideoReferences(tenantProvider.Current.Id, commentId, references, ct);
  /// <summary>
  /// Uploading video metadata maps to AttachCustomVideo and returns the reference the server gives
  /// back.
  /// </summary>
  public Task<CustomVideoReference> UploadVideoMetadata(UploadableVideo metadata, CancellationToken ct) => api.Comments.AttachCustomVideo(tenantProvider.Current.Id, commentId, metadata, ct);
  public IResourceReference GetResourceReferenceForImage(int imageId) => new CommentImageResourceReference(commentId, imageId.ToString(), tenantProvider);
  public IResourceReference GetResourceReferenceForVideo(int videoId) => new CommentVideoResourceReference(commentId, videoId.ToString(), tenantProvider);
}
