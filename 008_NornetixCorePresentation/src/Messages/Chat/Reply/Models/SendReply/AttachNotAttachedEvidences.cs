/*
 * Sends every evidence not yet Done in a single call, as PubmedId strings, and marks the whole
 * batch Done on success or Error on any failure.
 */
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class AttachNotAttachedEvidences : IAsyncMethod
{
 
    private readonly AttachmentsEditorViewModel viewModel;
    private readonly Func<string[], Task> attach;

    public AttachNotAttachedEvidences(
        AttachmentsEditorViewModel viewModel,
        Func<string[], Task> attach)
    {
        this.viewModel = viewModel;
        this.attach = attach;
    }
    
    public async Task InvokeAsync(CancellationToken ct)
    {
        var evidences =
            viewModel.Evidences.SelfOrEmpty()
                .Where(x => x.State.GetOrDefault() != UploadingState.Done)
                .ToArray();

        // With nothing pending, attach is not called at all.
        if (evidences.Any())
        {
            try
            {
                // One call for the batch means the states move together: for example, with three
                // pending evidences and a failing call, all three become Error.
                await attach(evidences.Select(x => x.PubmedId.ToString()).ToArray());
                evidences.ForEach(x => x.State.OnNext(UploadingState.Done));
            }
            catch (Exception e)
            {
                evidences.ForEach(x => x.State.OnNext(UploadingState.Error));
            }
        }
    }
}
