/*
 * Operation gated by an external boolean stream that also serves as its enability. The same
 * observable feeds EnabledChanged, IsEnabled and the guard inside the operation, so all three
 * agree, and IsEnabled cannot be changed from outside.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits
{
    public class ExecuteWhen : IEnability, IExecution
    {
        private readonly IObservable<bool> isEnabled;

        public ExecuteWhen(
            Func<CancellationToken, Task> operation,
            IObservable<bool> isEnabled)
        {
            this.isEnabled = isEnabled;

            this.Operation = new AsyncOperation(
                async ct =>
                {
                    // Checked when the operation runs, not when it is built; if the stream reads
                    // false, the operation completes without calling the delegate.
                    if (isEnabled.GetOrDefault())
                    {
                        await operation(ct);
                    }
                });
        }
        
        public IObservable<bool> EnabledChanged => this.isEnabled;
        
        public bool IsEnabled
        {
            get => this.isEnabled.GetOrDefault();
            set { }
        }

        public IAsyncOperation Operation { get; }
    }
}
