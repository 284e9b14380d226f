/*
 * Collects the email sharing records of a case being posted and creates the requests that add to
 * it. New gives each EmailSharingRequest this collection. After a successful submit, the request
 * calls ReadDataFrom with the server's list, and one EmailSharingRecord is added per returned
 * email.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class PostingCaseRelatedEmailCollection : PostingItemCollection<EmailSharingRecord>
{
    private readonly Func<int?> caseId;

    private readonly IApiService api;

    private readonly ITenantProvider tenantProvider;

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public PostingCaseRelatedEmailCollection(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
        : base(null!, null!)
    {
        this.caseId = caseId;
        this.api = api;
        this.tenantProvider = tenantProvider;
    }

    public EmailSharingRequest New()
    {
        // Each call builds a separate request that shares this collection's case id getter, API
        // and tenant.
        return new EmailSharingRequest(caseId, api, tenantProvider, this);
    }

    public void ReadDataFrom(IEnumerable<CaseEmailToHaveBeenSharedWith> emails)
    {
        foreach (var email in emails)
        {
            // Each record is created through the inherited New factory and then added.
            var sharingRecord = New(() => new EmailSharingRecord(email));
            this.Add(sharingRecord);
        }
    }
}
