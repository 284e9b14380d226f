/*
 * Holds and submits a request to share a case with one group. ReadDataFrom copies the comment and
 * the selected group from the share view model. Submit sends them for the current tenant and case,
 * and on success publishes this request through Submitted so a listener such as the group
 * collection can record it. WriteDataInto then fills a sharing record row with the stored title.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class GroupSharingRequest : ISubmittable
{
    private CaseGroupToShare data = new();
    /// <summary>
    /// Shown as the row name until ReadDataFrom replaces it.
    /// </summary>
    private string recordTitle = "N/A";

    public GroupSharingRequest(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
    {
        this.caseId = caseId;
        this.api = api;
        this.tenantProvider = tenantProvider;
    }

    private readonly Func<int?> caseId;

    private readonly IApiService api;

    private readonly ITenantProvider tenantProvider;

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    private readonly Subject<GroupSharingRequest> submitted = new();

    public IObservable<GroupSharingRequest> Submitted => submitted;

    public void WriteDataInto(SharingRecordViewModel sharingRecordViewModel)
    {
        sharingRecordViewModel.UserOrGroupName = recordTitle;
    }

    public void ReadDataFrom(ShareViewModel shareViewModel)
    {
        data = new CaseGroupToShare
        {
            Comment = shareViewModel.Comment.CurrentValue,
            GroupId = shareViewModel.GroupReference.CurrentValue.Id,
        };
        // The row title is the group's id, the same value that is sent as GroupId.
        recordTitle = shareViewModel.GroupReference.CurrentValue.Id;
    }

    public IAsyncMethod Submit()
    {
        return IAsyncMethod.Create(async ct =>
        {
            if (!caseId().HasValue)
            {
                throw new RalvatiaException("Case was not shared with group because case was not created.");
            }

            await api.Cases
                .ShareWith(tenantProvider.Current.Id, caseId().Value, data, ct);

            // Raised only after ShareWith completes without throwing, so a call that throws leaves
            // no record behind.
            submitted.OnNext(this);
        });
    }
}
