/*
 * Searches ortho videos for the current tenant. SearchAsync forwards the query and token to the
 * API service's case API and returns the briefs it gets. Undefined supplies the placeholder video
 * brief.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <inheritdoc />
public class OrthoVideoSearchAdapter : IUniversalSearchAdapter<VideoBrief>
{
    private readonly ITenantProvider tenantProvider;
    private readonly IApiService apiService;

    /// <inheritdoc />
    public OrthoVideoSearchAdapter(IApiService apiService = null, ITenantProvider tenantProvider = null)
    {
        this.tenantProvider = tenantProvider.SelfOrResolve();
        this.apiService = apiService.SelfOrResolve();
    }

    /// <inheritdoc />
    public VideoBrief Undefined { get; } = VideoBrief.Undefined;

    /// <inheritdoc />
    public async Task<IEnumerable<VideoBrief>> SearchAsync(string query, CancellationToken token)
    {
        // The tenant id is read per call, so the search follows the tenant current at that moment.
        return await apiService.Cases.SearchForOrthoVideo(tenantProvider.Current.Id, query, token);
    }
}
