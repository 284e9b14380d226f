/*
 * Identifies one evidence video by its case, poll, option and video ids. It turns those ids either
 * into an upload URI or into an underscore-joined string, and the string constructor parses that
 * string back. Because each GetAssociatedUri call builds a new template, the tenant id is read at
 * call time.
 */
using System;
using Nornetix.CrossCutting;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

public class CaseEvidenceVideoReference : IResourceReference
{
    private readonly string caseId;
    private readonly string pollId;
    private readonly string optionId;
    private readonly string videoId;
    private readonly ITenantProvider tenantProvider;

    public CaseEvidenceVideoReference(string caseId, string pollId, string optionId, string videoId, ITenantProvider tenantProvider = null)
    {
        this.caseId = caseId;
        this.pollId = pollId;
        this.optionId = optionId;
        this.videoId = videoId;
        this.tenantProvider = tenantProvider.SelfOrResolve();
    }

    /// <summary>
    /// Rebuilds the ids from Serialize output by position, so no id may contain an underscore;
    /// fewer than four pieces throws IndexOutOfRangeException.
    /// </summary>
    public CaseEvidenceVideoReference(string serializedValue, ITenantProvider tenantProvider = null)
    {
        this.tenantProvider = tenantProvider.SelfOrResolve();
        var parts = serializedValue.Split("_");
        caseId = parts[0];
        pollId = parts[1];
        optionId = parts[2];
        videoId = parts[3];
    }

    public Uri GetAssociatedUri() =>
        new CaseEvidenceVideoUriTemplate(tenantProvider).Resolve(caseId, pollId, optionId, videoId);

    public string Serialize() =>
        $"{caseId}_{pollId}_{optionId}_{videoId}";
}
