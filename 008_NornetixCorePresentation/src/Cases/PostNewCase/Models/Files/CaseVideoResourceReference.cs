/*
 * Names a case video by a CompositeId of case id and video id. That one id supplies the serialized
 * string and, through deconstruction in CaseVideoUriTemplate, the two URI segments.
 */
using System;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public class CaseVideoResourceReference : IResourceReference
{
    private readonly CompositeId resourceId;
    private readonly ITenantProvider tenantProvider;

    public CaseVideoResourceReference(string caseId, string videoId, ITenantProvider tenantProvider = null)
    {
        resourceId = new CompositeId(caseId, videoId);
        this.tenantProvider = tenantProvider.SelfOrResolve();
    }

    /// <summary>
    /// Parses the caseId_videoId form produced by Serialize; CompositeId keeps only the first two
    /// underscore-separated pieces.
    /// </summary>
    public CaseVideoResourceReference(string serializedValue, ITenantProvider tenantProvider = null)
    {
        this.tenantProvider = tenantProvider.SelfOrResolve();
        resourceId = new CompositeId(serializedValue);
    }

    public Uri GetAssociatedUri() => new CaseVideoUriTemplate(tenantProvider).Resolve(resourceId);

    public string Serialize() => resourceId.Serialize();
}
