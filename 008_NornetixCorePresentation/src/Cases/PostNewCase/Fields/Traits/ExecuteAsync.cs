/*
 * Wraps a cancellable asynchronous delegate as an operation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits
{
    public class ExecuteAsync : IExecution
    {
        public ExecuteAsync(Func<CancellationToken, Task> operation)
        {
            this.Operation = new AsyncOperation(
                async ct =>
                {
                    // The operation's token is passed straight through, so cancellation depends on
                    // the delegate honouring it, and the delegate's failures surface when the
                    // operation is awaited.
                    await operation(ct);
                    
                    return;
                });
        }

        public IAsyncOperation Operation { get; }
    }
}
