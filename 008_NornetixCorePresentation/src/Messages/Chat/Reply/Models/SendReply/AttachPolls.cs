/*
 * Sends every poll not yet marked Done in one API call, after calling Update on each poll. The
 * payload is each poll's Details.Poll.Data. On success all sent polls become Done; on any
 * exception all become Error and the exception is logged at debug level. No request is made when
 * nothing is pending.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class AttachPolls : IAsyncMethod
{
    private readonly MessageAttachmentsViewModel viewModel;
    private readonly Nornetix.Core.BusinessLogic.ITenantProvider tenantProvider;
    private readonly IApiService api;
    private readonly MessageAttachmentsToken tokens;
    /// <summary>
    /// Resolved from the object factory once for each instance.
    /// </summary>
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public AttachPolls(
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
        var notUploadedPolls =
            viewModel.Polls
                .SelfOrEmpty()
                .Where(x => x.State.GetOrDefault() != UploadingState.Done)
                .ToArray();

        if (notUploadedPolls.Any())
        {
            // Update runs before Details.Poll.Data is read for the request. It sits outside the
            // try block, so an exception from it escapes with every poll's State unchanged.
            notUploadedPolls.ForEach(x => x.Update());

            try
            {
                await api.Messages.AttachPolls(
                    tenantProvider.Current.Id,
                    tokens.MessageId,
                    tokens.CommentId,
                    notUploadedPolls.Select(x => x.Details.Poll.Data).ToArray(),
                    ct
                );

                notUploadedPolls.ForEach(x => x.State.OnNext(UploadingState.Done));
            }
            catch (Exception e)
            {
                notUploadedPolls.ForEach(x => x.State.OnNext(UploadingState.Error));
                // The exception is written only to the debug log and not rethrown, so the calling
                // sequence goes on to the next attachment type.
                logger.Debug($"Failed to attach polls {e}");
            }
        }
    }
}
