/*
 * Holds and submits a request to share a case with one user. The share form fills it through
 * ReadDataFrom(ShareViewModel), and a user the case is already shared with fills it through
 * ReadDataFrom(CaseUserToShare). Submit sends the data for the current tenant and case and then
 * signals Saved. WriteDataInto puts the stored title into a sharing record row.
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

public class UserSharingRequest : INotifySave<UserSharingRequest>, ISubmittable
{
    private readonly Func<int?> caseId;

    private readonly IApiService api;

    private readonly ITenantProvider tenantProvider;

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    private CaseUserToShare data = new();
    private string recordTitle = "N/A";

    private readonly Subject<UserSharingRequest> submitted = new();

    public UserSharingRequest(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider)
    {
        this.caseId = caseId;
        this.api = api;
        this.tenantProvider = tenantProvider;
    }

    /// <summary>
    /// Exposes the submitted subject, so Saved fires after a successful ShareWith call.
    /// </summary>
    public IObservable<UserSharingRequest> Saved => submitted;

    public void ReadDataFrom(ShareViewModel viewModel)
    {
        // The user reference id is text and must parse as an integer; otherwise int.Parse throws
        // FormatException before data or the title is updated.
        data = new CaseUserToShare
        {
            Comment = viewModel.Comment.CurrentValue,
            UserId = int.Parse(viewModel.UserReference.CurrentValue.Id),
        };

        recordTitle = viewModel.UserReference.CurrentValue.ToLocalizedString();
    }

    public IAsyncMethod Submit()
    {
        return IAsyncMethod.Create(async ct =>
        {
            if (!caseId().HasValue)
            {
                throw new RalvatiaException("Case was not shared with user because case was not created.");
            }

            await api.Cases
                .ShareWith(tenantProvider.Current.Id, caseId().Value, data, ct);

            submitted.OnNext(this);
        });
    }

    public void WriteDataInto(SharingRecordViewModel sharingRecordViewModel)
    {
        sharingRecordViewModel.UserOrGroupName = recordTitle;
    }

    public void ReadDataFrom(CaseUserToShare user)
    {
        recordTitle = user.UserName;
        // Keeps the existing comment and sets the name and id from the server record, and the
        // display title becomes the user name.
        data = data with
        {
            UserName = user.UserName,
            UserId = user.UserId,
        };
    }
}
