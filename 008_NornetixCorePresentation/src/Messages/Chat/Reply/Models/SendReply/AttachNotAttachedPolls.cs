/*
 * Sends all polls not yet Done in one call and sets their State together. They become Done when
 * the call completes and Error when it throws, and the exception is logged at debug level.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class AttachNotAttachedPolls : IAsyncMethod
{
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    private readonly AttachmentsEditorViewModel viewModel;
    private readonly Func<Data.Cases.PostNewCase.Poll[], Task> attach;

    public AttachNotAttachedPolls(
        AttachmentsEditorViewModel viewModel,
        Func<Data.Cases.PostNewCase.Poll[], Task> attach)
    {
        this.viewModel = viewModel;
        this.attach = attach;
    }
    
    public async Task InvokeAsync(CancellationToken ct)
    {
        // Polls already Done are not resent, so a retry after a failure sends only the ones still
        // pending.
        var notUploadedPolls =
            viewModel.Polls.SelfOrEmpty()
                .Where(x => x.State.GetOrDefault() != UploadingState.Done)
                .ToArray();

        // With no pending polls, no call is made.
        if (notUploadedPolls.Any())
        {
            // Update runs on each pending poll before its Details.Poll.Data is read into the batch
            // below.
            notUploadedPolls.ForEach(x => x.Update());
            try
            {
                await attach(notUploadedPolls.Select(x => x.Details.Poll.Data).ToArray());
                notUploadedPolls.ForEach(x => x.State.OnNext(UploadingState.Done));
            }
            catch (Exception e)
            {
                notUploadedPolls.ForEach(x => x.State.OnNext(UploadingState.Error));
                logger.Debug($"Failed to attach polls {e}");
            }
        }
    }
}
