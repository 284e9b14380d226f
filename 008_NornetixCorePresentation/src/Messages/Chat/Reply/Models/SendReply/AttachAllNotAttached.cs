/*
 * Runs the six attach steps for one reply in a fixed order, each awaited before the next starts,
 * so they never run concurrently. All steps share the same view model, tenant and message and
 * comment ids, and each tracks progress through the items' State. The shown steps skip items
 * already marked Done, so calling this again retries only pending or failed items.
 * AttachVideoReferences sends the non-custom videos and AttachVideos the custom ones, so the two
 * never handle the same video.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class AttachAllNotAttached : IAsyncMethod
{
    private readonly MessageAttachmentsViewModel viewModel;
    private readonly IApiService api;
    private readonly Core.BusinessLogic.ITenantProvider tenantProvider;
    private readonly MessageAttachmentsToken tokens;
    private readonly IFileUploadService fileUploadService;

    public AttachAllNotAttached(
        MessageAttachmentsViewModel viewModel,
        IApiService api,
        Core.BusinessLogic.ITenantProvider tenantProvider,
        MessageAttachmentsToken tokens,
        IFileUploadService fileUploadService
    )
    {
        this.viewModel = viewModel;
        this.api = api;
        this.tenantProvider = tenantProvider;
        this.tokens = tokens;
        this.fileUploadService = fileUploadService;
    }

    /// <summary>
    /// An exception that escapes a step, for example one thrown outside a step's try block, stops
    /// the remaining steps from running.
    /// </summary>
    public async Task InvokeAsync(CancellationToken ct)
    {
        await new AttachPolls(viewModel, tenantProvider, api, tokens)
            .InvokeAsync(ct);

        await new AttachEvidences(viewModel, tenantProvider, api, tokens)
            .InvokeAsync(ct);

        await new AttachVideoReferences(viewModel, tenantProvider, api, tokens)
            .InvokeAsync(ct);

        await new AttachImages(viewModel, tenantProvider, tokens, fileUploadService)
            .InvokeAsync(ct);

        await new AttachVideos(viewModel, api, tenantProvider, tokens, fileUploadService)
            .InvokeAsync(ct);

        await new AttachCases(viewModel, tenantProvider, api, tokens)
            .InvokeAsync(ct);
    }
}
