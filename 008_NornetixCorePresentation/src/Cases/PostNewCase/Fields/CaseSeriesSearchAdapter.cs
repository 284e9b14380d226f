/*
 * Searches case series for the current tenant. SearchAsync passes the query and cancellation token
 * to the API service's case-series search and returns its results, while Undefined supplies the
 * placeholder case series.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <inheritdoc />
public class CaseSeriesSearchAdapter : IUniversalSearchAdapter<CaseSeries>
{
    private readonly ITenantProvider tenantProvider;
    private readonly IApiService apiService;

    /// <inheritdoc />
    public CaseSeriesSearchAdapter(IApiService apiService = null, ITenantProvider tenantProvider = null)
    {
        this.tenantProvider = tenantProvider.SelfOrResolve();
        this.apiService = apiService.SelfOrResolve();
    }

    /// <inheritdoc />
    public CaseSeries Undefined { get; } = CaseSeries.Undefined;

    /// <inheritdoc />
    public async Task<IEnumerable<CaseSeries>> SearchAsync(string query, CancellationToken token)
    {
        // The tenant id is read on every call, so each search uses whichever tenant is current at
        // that moment.
        return await apiService.Cases.SearchForCaseSeries(tenantProvider.Current.Id, query, token);
    }
}
