/*
 * Names an uploaded case image by case id and image id. It maps those ids to their tenant-scoped
 * URI through CaseImageUriTemplate and round-trips through the string form caseId_imageId.
 */
using System;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public class CaseImageResourceReference : IResourceReference
{
    private readonly string caseId;
    private readonly string imageId;
    private readonly ITenantProvider tenantProvider;

    public CaseImageResourceReference(string caseId, string imageId, ITenantProvider tenantProvider = null)
    {
        this.caseId = caseId;
        this.imageId = imageId;
        this.tenantProvider = tenantProvider.SelfOrResolve();
    }

    /// <summary>
    /// Splits on underscores and keeps only the first two pieces, so "c1_i9_x" reads as case c1,
    /// image i9; input without an underscore throws.
    /// </summary>
    public CaseImageResourceReference(string serializedValue, ITenantProvider tenantProvider = null)
    {
        this.tenantProvider = tenantProvider.SelfOrResolve();
        var parts = serializedValue.Split("_");
        caseId = parts[0];
        imageId = parts[1];
    }

    public Uri GetAssociatedUri() => new CaseImageUriTemplate(tenantProvider).Resolve(caseId, imageId);

    public string Serialize() =>
        caseId + "_" + imageId;
}
