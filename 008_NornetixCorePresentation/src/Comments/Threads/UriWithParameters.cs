using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

namespace Nornetix.Core.Presentation.Comments.Threads;

/// <summary>
/// An API address of the current tenant: the base URL, the tenant id, the path, and each parameter
/// as an escaped query pair.
/// </summary>
public class UriWithParameters(ITenantProvider tenantProvider, string path, IDictionary<string, object> parameters) : IUri
{
  public Uri Resolve()
  {
    var query = string.Join("&", parameters.Select(x => $"{Uri.EscapeDataString(x.Key)}={Uri.EscapeDataString(Convert.ToString(x.Value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty)}"));
    return new Uri($"{AppConfig.BaseUrl}{tenantProvider.Current.Id}{path}{(query.Length > 0 ? "?" + query : string.Empty)}");
  }
}
