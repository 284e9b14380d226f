/*
 * Operation guarded by its own enabled flag, which starts true and changes only through the
 * IsEnabled setter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits
{
    public class ExecuteWhenEnabled : IEnability, IExecution
    {
        /// <summary>
        /// BehaviorSubject keeps the latest flag for Value and replays it to new EnabledChanged
        /// subscribers.
        /// </summary>
        private readonly System.Reactive.Subjects.BehaviorSubject<bool> enabled = new(true);

        public ExecuteWhenEnabled(Func<CancellationToken, Task> operation)
        {
            this.Operation = new AsyncOperation(
                async ct =>
                {
                    // Read at run time, so disabling before invoking turns the call into a no-op
                    // that still completes.
                    if (this.enabled.Value)
                    {
                        await operation(ct);
                    }
                });
        }
        
        public IObservable<bool> EnabledChanged => this.enabled;
    
        public bool IsEnabled
        {
            get => this.enabled.Value;
            // Every write is pushed to subscribers, even when the value is unchanged.
            set => this.enabled.OnNext(value);
        }
        
        public IAsyncOperation Operation { get; }
    }
}
