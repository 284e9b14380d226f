/*
 * Searches YouTube video details for the current tenant. SearchAsync passes the query and
 * cancellation token to the API service's case API and returns its results, and Undefined supplies
 * the placeholder details value.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <inheritdoc />
public class YoutubeVideoSearchAdapter : IUniversalSearchAdapter<ExternalVideoDetails>
{
    private readonly ITenantProvider tenantProvider;
    private readonly IApiService apiService;

    /// <inheritdoc />
    public YoutubeVideoSearchAdapter(IApiService apiService = null, ITenantProvider tenantProvider = null)
    {
        // Both arguments are optional and pass through SelfOrResolve before being stored.
        this.tenantProvider = tenantProvider.SelfOrResolve();
        this.apiService = apiService.SelfOrResolve();
    }

    /// <inheritdoc />
    public ExternalVideoDetails Undefined { get; } = ExternalVideoDetails.Undefined;

    /// <inheritdoc />
    public async Task<IEnumerable<ExternalVideoDetails>> SearchAsync(string query, CancellationToken token)
    {
        // The tenant id is read per search.
        return await apiService.Cases.SearchForYoutubeVideo(tenantProvider.Current.Id, query, token);
    }
}
