/*
 * Wraps a synchronous action as an asynchronous operation.
 */
using System;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits
{
    public class Execute : IExecution
    {
        public Execute(Action operation)
        {
            this.Operation = new AsyncOperation(
                async _ =>
                {
                    // The token is ignored; the action runs to completion inside the call, and any
                    // exception it throws faults the returned task.
                    operation();
                    
                    return;
                });
        }

        public IAsyncOperation Operation { get; }
    }
}
