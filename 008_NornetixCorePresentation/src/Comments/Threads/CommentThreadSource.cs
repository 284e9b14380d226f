/*
 * Works out where a thread's comments are read from. Cases use the case comments URI, polls use a
 * poll comments endpoint, and any other type uses a generic range endpoint that takes id and type.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CommentThreadSource(ContentLink target, ITenantProvider tenantProvider) : ICommentThreadSource
{
    public ContentLink Parent => target;

    public string Url => target?.Type switch
    {
        ItemType.Case => new CaseCommentsUri(target.Id, tenantProvider).Resolve().ToString(),
        ItemType.Poll => $"{AppConfig.BaseUrl}{tenantProvider.Current.Id}/api/polls/{target.Id}/comments",
        _ => $"{AppConfig.BaseUrl}{tenantProvider.Current.Id}/api/comments/range?id={target.Id}&type={target.Type}",
    };
}
