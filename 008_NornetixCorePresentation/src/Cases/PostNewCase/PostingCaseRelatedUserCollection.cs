/*
 * Collects the user sharing requests of a case being posted. NewUserShareRequest builds a
 * UserSharingRequest through the inherited New factory, using this collection's case id getter,
 * API and tenant. ReadDataFrom turns each user the case is already shared with into such a
 * request, fills it from the server data and adds it.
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

public class PostingCaseRelatedUserCollection : PostingItemCollection<UserSharingRequest>
{
    private readonly Func<int?> caseId;

    private readonly IApiService api;

    private readonly ITenantProvider tenantProvider;

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public PostingCaseRelatedUserCollection(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
        : base(null!, null!)
    {
        this.caseId = caseId;
        this.api = api;
        this.tenantProvider = tenantProvider;
    }

    public UserSharingRequest NewUserShareRequest()
    {
        return this.New(() =>
        {
            var userShareRequest = new UserSharingRequest(caseId: caseId, api: api, tenantProvider: tenantProvider);
            return userShareRequest;
        });
    }

    public void ReadDataFrom(List<CaseUserToShare> users)
    {
        foreach (var user in users)
        {
            var userShareRequest = NewUserShareRequest();
            // Filling the request before Add means it already carries the user name as its row
            // title, not the placeholder, when it is added.
            userShareRequest.ReadDataFrom(user);

            this.Add(userShareRequest);
        }
    }
}
