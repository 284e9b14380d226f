using Nornetix.Core.BusinessLogic;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CaseCommentsUri(string id, ITenantProvider tenantProvider) : IUri
{
  /// <summary>
  /// The default is the complement of None. With it, the request carries no filter parameter.
  /// </summary>
  public ReferenceTypes Filter { get; set; } = ~ReferenceTypes.None;

  public Uri Resolve()
  {
    var parameters = new Dictionary<string, object>();

    // Any other value is sent as its integer in "filter".
    if (this.Filter != ~ReferenceTypes.None)
      parameters.Add("filter", (int)this.Filter);

    return new UriWithParameters(tenantProvider, $"/api/cases/{id}/comments", parameters)
      .Resolve();
  }
}
