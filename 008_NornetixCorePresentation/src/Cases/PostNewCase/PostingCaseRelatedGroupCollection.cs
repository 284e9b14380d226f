/*
 * Tracks the groups a case being posted has been shared with, and loads the list of groups that
 * can be picked. New creates a GroupSharingRequest and subscribes to its Submitted signal. When
 * that request succeeds, it goes into a distinct set and is announced through Added. Enumeration
 * walks that set, Reset empties it, and Fetch fills Groups from the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class PostingCaseRelatedGroupCollection :
    IEnumerable<GroupSharingRequest>,
    IAbleToReset
{
    private readonly Func<int?> caseId;

    private readonly IApiService api;

    private readonly ITenantProvider tenantProvider;

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public PostingCaseRelatedGroupCollection(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
    {
        this.caseId = caseId;
        this.api = api;
        this.tenantProvider = tenantProvider;
    }

    /// <summary>
    /// Holds only submitted requests; requests created by New but never submitted are not
    /// enumerated.
    /// </summary>
    private readonly DistinctCollection<GroupSharingRequest> saved = new();
    private readonly Subject<Unit> changed = new();

    /// <summary>
    /// Null until Fetch has completed.
    /// </summary>
    public string[] Groups { get; private set; } = null!;


    private readonly Subject<GroupSharingRequest> added = new();
    public IObservable<GroupSharingRequest> Added => added;

    public GroupSharingRequest New()
    {
        var userShareRequest = new GroupSharingRequest(caseId: caseId, api: api, tenantProvider: tenantProvider);

        userShareRequest.Submitted.Subscribe(x =>
        {
            // Added fires only when TryToAdd reports the request as new to the set.
            if (saved.TryToAdd(x))
            {
                added.OnNext(x);
            }
        });

        return userShareRequest;
    }

    public IEnumerator<GroupSharingRequest> GetEnumerator()
    {
        return saved.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Reset()
    {
        // Clears only the set; Groups and the subscriptions made in New are kept.
        saved.Clear();
    }

    public IAsyncMethod Fetch()
    {
        return IAsyncMethod.Create(async ct =>
        {
            Groups = await api.Cases.GetGroups(tenantProvider.Current.Id, ct);
            logger.Debug($"Fetched {Groups.Length} groups.");
        });
    }
}
