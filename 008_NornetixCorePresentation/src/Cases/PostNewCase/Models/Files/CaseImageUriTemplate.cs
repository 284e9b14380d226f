/*
 * Resolves a case image URI made of the base URL, the tenant id, then
 * /api/cases/{caseId}/images/{imageId}. The tenant id is fixed when the template is built, and
 * each Resolve call fills both placeholders by name.
 */
using System;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public class CaseImageUriTemplate
{
    private readonly StringUriTemplate value;

    public CaseImageUriTemplate(ITenantProvider tenantProvider = null)
    {
        value = new StringUriTemplate(
            $"{AppConfig.BaseUrl}{tenantProvider.SelfOrResolve().Current.Id}/api/cases/" + "{caseId}/images/{imageId}");
    }

    public Uri Resolve(string caseId, string imageId) =>
        value.Resolve(new NamedArgument("caseId", caseId), new NamedArgument("imageId", imageId));
}
