/*
 * Sends a request to share a case with a set of email addresses. ReadDataFrom takes a snapshot of
 * the comment and email text from the share view model. Submit later sends that snapshot for the
 * current tenant and case. It then hands the server's returned list of shared emails to the owning
 * collection, which turns each one into a record. ReadDataFrom must run before Submit, otherwise
 * the default-constructed payload is sent.
 */
using System;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class EmailSharingRequest : ISubmittable
{
    /// <summary>
    /// Evaluated at submit time instead of being captured as a value, so a case created after this
    /// request was built is still found.
    /// </summary>
    private readonly Func<int?> caseId;

    private readonly IApiService api;

    private readonly ITenantProvider tenantProvider;

    private readonly PostingCaseRelatedEmailCollection records;

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public EmailSharingRequest(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider,
        PostingCaseRelatedEmailCollection records)
    {
        this.caseId = caseId;
        this.api = api;
        this.tenantProvider = tenantProvider;
        this.records = records;
    }

    private CaseEmailsToShare data = new();

    public void ReadDataFrom(ShareViewModel viewModel)
    {
        data = new CaseEmailsToShare
        {
            Comment = viewModel.Comment.CurrentValue,
            Emails = viewModel.EmailsReference.CurrentValue.ToString()!,
        };
    }

    public IAsyncMethod Submit()
    {
        return IAsyncMethod.Create(async ct =>
        {
            // A null id means the case has not been posted yet; the lambda throws and nothing is
            // sent.
            if (!caseId().HasValue)
            {
                throw new RalvatiaException("Case was not shared with user because case was not created.");
            }

            var result = await api.Cases
                .ShareWith(tenantProvider.Current.Id, caseId().Value, data, ct);

            // One EmailSharingRecord is added per returned email, so the records follow what the
            // server reports and not the raw text the user typed.
            records.ReadDataFrom(result);
        });
    }

    public override string ToString()
    {
        return $"Email sharing request: {{{data}}}";
    }
}
