/*
 * Describes a case's comment thread: the parent is the given target, and the URL is rebuilt on
 * each read from the case id and the current Filter, which starts as Announcements.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.DataContracts;
using Nornetix.Core.DataContracts.Comments;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CaseCommentThreadSource(ContentLink target, ITenantProvider tenantProvider) : ICommentThreadSource
{
  public ReferenceTypes Filter { get; set; } = ReferenceTypes.Announcements;

  public ContentLink Parent => target;
  public string Url => new CaseCommentsUri(target.Id, tenantProvider)
  {
    Filter = Filter
  }.Resolve().ToString();
}
