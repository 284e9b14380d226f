/*
 * A send operation that throws every time it is invoked, so it never returns a result; discarding
 * it does nothing.
 */
using Nornetix.CrossCutting.Exceptions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class FailedSendMessageWithAttachments : ISendMessageOperation
{
    public async Task<ISendMessageOperation.Result> InvokeAsync(CancellationToken ct)
    {
        throw new RalvatiaException("Failed");
    }

    public void DiscardFailedOperation()
    {
    }
}
