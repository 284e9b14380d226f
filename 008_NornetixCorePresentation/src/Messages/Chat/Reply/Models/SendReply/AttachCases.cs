/*
 * Attaches the reply's case attachments in one API call and records the outcome on each case's
 * upload state.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class AttachCases : IAsyncMethod
{
    private readonly AttachmentsEditorViewModel viewModel;
    private readonly Func<int[], Task> attach;

    public AttachCases(AttachmentsEditorViewModel viewModel, Func<int[], Task> attach)
    {
        this.viewModel = viewModel;
        this.attach = attach;
    }

    public async Task InvokeAsync(CancellationToken ct)
    {
        // Only cases not yet Done are sent, so a retry resends just the failures. For example,
        // with three cases of which one is Done, two ids go out.
        var cases = viewModel.Cases.SelfOrEmpty()
            .Where(x => x.State.GetOrDefault() != UploadingState.Done)
            .ToArray();

        if (cases.Any())
        {
            try
            {
                await attach(cases.Select(x => x.Id).ToArray());
                cases.ForEach(x => x.State.OnNext(UploadingState.Done));
            }
            catch (Exception)
            {
                // Any failure, including cancellation, marks every case in the batch as Error and
                // is not rethrown.
                cases.ForEach(x => x.State.OnNext(UploadingState.Error));
            }
        }
    }
}
