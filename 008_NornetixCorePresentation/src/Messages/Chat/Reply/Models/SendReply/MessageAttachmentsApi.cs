/*
 * Implements IAttachmentsApi for one message comment. Each call forwards to api.Messages with the
 * current tenant id and the MessageId and CommentId held in the tokens. The two reference methods
 * build image or video resource references for an id within that comment.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class MessageAttachmentsApi : IAttachmentsApi
{
    private readonly IApiService api;
    /// <summary>
    /// Current is read on every call, so each request uses the tenant that is current at that
    /// moment.
    /// </summary>
    private readonly ITenantProvider tenantProvider;
    private readonly MessageAttachmentsToken tokens;
    
    public MessageAttachmentsApi(
        IApiService api,
        ITenantProvider tenantProvider,
        MessageAttachmentsToken tokens)
    {
        this.api = api;
        this.tenantProvider = tenantProvider;
        this.tokens = tokens;
    }
    
    public Task AttachCases(int[] casesIds, CancellationToken ct) 
        => api.Messages.AttachCases(tenantProvider.Current.Id, tokens.MessageId, tokens.CommentId, casesIds, ct);

    public Task AttachPolls(Data.Cases.PostNewCase.Poll[] polls, CancellationToken ct)
        => api.Messages.AttachPolls(tenantProvider.Current.Id, tokens.MessageId, tokens.CommentId, polls, ct);

    public Task AttachEvidences(string[] evidences, CancellationToken ct)
        => api.Messages.AttachEvidences(tenantProvider.Current.Id, tokens.MessageId, tokens.CommentId, evidences, ct);

    public Task AttachVideoReferences(AttachedVideoReferences references, CancellationToken ct)
        => api.Messages.AttachVideoReferences(tenantProvider.Current.Id, tokens.MessageId, tokens.CommentId, references, ct);

    /// <summary>
    /// Uploading metadata goes through the AttachCustomVideo endpoint, which returns a
    /// CustomVideoReference.
    /// </summary>
    public Task<CustomVideoReference> UploadVideoMetadata(UploadableVideo metadata, CancellationToken ct) 
        => api.Messages.AttachCustomVideo(tenantProvider.Current.Id, tokens.MessageId, tokens.CommentId, metadata, ct);

    /// <summary>
    /// The ids are turned into strings here, and the tenant provider itself is handed on rather
    /// than a tenant id.
    /// </summary>
    public IResourceReference GetResourceReferenceForImage(int imageId) 
        => new MessageImageResourceReference(tokens.MessageId.ToString(), tokens.CommentId.ToString(), imageId.ToString(), tenantProvider);

    public IResourceReference GetResourceReferenceForVideo(int videoId) 
        => new MessageVideoResourceReference(tokens.MessageId.ToString(), tokens.CommentId.ToString(), videoId.ToString(), tenantProvider);
}
