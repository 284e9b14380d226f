using Nornetix.Core.BusinessLogic;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CaseCommentsUri(string id, ITenantProvider tenantProvider) : IUri
{
  /// <summary>
  /// The default is the complement of Null. With it, the request carries no filter parameter.
  /// </summary>
  public ReferenceTypes Filter { get; set; } = ~ReferenceTypes.Null;

  public Uri Resolve()
  {
    var parameters = new Dictionary<string, object>();

    // Any other value is sent as its integer in "filter".
    if (this.Filter != ~ReferenceTypes.Null)
      parameters.Add("filter", (int)this.Filter);

    return new UriWithParameters(tenantProvider, $"/api/cases/{id}/comments", parameters)
      .Resolve();
  }
}
