/*
 * Sends every evidence not yet marked Done in a single API call, identified by its PubmedId as a
 * string. The outcome is all or nothing: if the call succeeds, every sent evidence becomes Done,
 * and if it throws, every one becomes Error. No request is made when nothing is pending.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class AttachEvidences : IAsyncMethod
{
    private readonly MessageAttachmentsViewModel viewModel;
    private readonly Core.BusinessLogic.ITenantProvider tenantProvider;
    private readonly IApiService api;
    private readonly MessageAttachmentsToken tokens;

    public AttachEvidences(
        MessageAttachmentsViewModel viewModel,
        Core.BusinessLogic.ITenantProvider tenantProvider,
        IApiService api,
        MessageAttachmentsToken tokens
    )
    {
        this.viewModel = viewModel;
        this.tenantProvider = tenantProvider;
        this.api = api;
        this.tokens = tokens;
    }

    public async Task InvokeAsync(CancellationToken ct)
    {
        var evidences =
            viewModel.Evidences
                .SelfOrEmpty()
                .Where(x => x.State.GetOrDefault() != UploadingState.Done)
                .ToArray();

        // Skips the API call entirely when every evidence is already Done.
        if (evidences.Any())
        {
            try
            {
                await api.Messages.AttachEvidences(
                    tenantProvider.Current.Id,
                    tokens.MessageId,
                    tokens.CommentId,
                    evidences.Select(x => x.PubmedId.ToString()).ToArray(),
                    ct
                );

                evidences.ForEach(x => x.State.OnNext(UploadingState.Done));
            }
            catch (Exception)
            {
                evidences.ForEach(x => x.State.OnNext(UploadingState.Error));
            }
        }
    }
}
