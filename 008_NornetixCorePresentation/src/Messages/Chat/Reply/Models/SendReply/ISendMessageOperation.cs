/*
 * Sends a message asynchronously and reports either Ok or FailedToAttach as its result; a separate
 * call discards a failed operation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply
{
    public interface ISendMessageOperation
    {
        public enum Result
        {
            Ok,
            FailedToAttach
        }

        Task<Result> InvokeAsync(CancellationToken ct);
        void DiscardFailedOperation();
    }
}
