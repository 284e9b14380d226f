/*
 * Builds the evidence-video URI under the tenant's API path. The tenant id is read once, when the
 * template is constructed, and Resolve fills the four placeholders by name.
 */
using System;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public class CaseEvidenceVideoUriTemplate
{
    private readonly StringUriTemplate value;

    public CaseEvidenceVideoUriTemplate(ITenantProvider tenantProvider = null)
    {
        // Only the first string is interpolated; the second is a plain literal, so its braces stay
        // as placeholders for Resolve.
        value = new StringUriTemplate(
            $"{AppConfig.BaseUrl}{tenantProvider.SelfOrResolve().Current.Id}/api/cases/"
            + "{caseId}/polls/{pollId}/options/{optionId}/videos/{videoId}");
    }

    public Uri Resolve(string caseId, string pollId, string optionId, string videoId) =>
        value.Resolve(
            new NamedArgument("caseId", caseId),
            new NamedArgument("pollId", pollId),
            new NamedArgument("optionId", optionId),
            new NamedArgument("videoId", videoId));
}
