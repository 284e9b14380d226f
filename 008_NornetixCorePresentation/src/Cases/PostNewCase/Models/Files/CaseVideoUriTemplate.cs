/*
 * Turns a CompositeId into the tenant-scoped case video URI ending in
 * /api/cases/{caseId}/videos/{videoId}; the tenant id is read at construction.
 */
using System;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public class CaseVideoUriTemplate
{
    private readonly StringUriTemplate value;

    public CaseVideoUriTemplate(ITenantProvider tenantProvider = null)
    {
        value = new StringUriTemplate(
            $"{AppConfig.BaseUrl}{tenantProvider.SelfOrResolve().Current.Id}/api/cases/" +
            "{caseId}/videos/{videoId}");
    }

    public Uri Resolve(CompositeId caseVideoId)
    {
        // Uses CompositeId.Deconstruct: the first part fills caseId and the second fills videoId,
        // so the order given to CompositeId matters.
        var (caseId, videoId) = caseVideoId;
        
        return value.Resolve(
            new NamedArgument("caseId", caseId), 
            new NamedArgument("videoId", videoId));
    }
}
