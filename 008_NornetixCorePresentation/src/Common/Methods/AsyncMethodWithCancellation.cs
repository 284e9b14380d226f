/*
 * Adapts a delegate that takes the cancellation token, passing the caller's token straight
 * through; a null delegate becomes one that completes at once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Common.Methods
{
	public class AsyncMethodWithCancellation : IAsyncMethod
	{
		private readonly Func<CancellationToken, Task> method;

		public AsyncMethodWithCancellation(Func<CancellationToken, Task> method)
		{
			this.method = method ?? (ct => Task.CompletedTask);
		}

		public Task InvokeAsync(System.Threading.CancellationToken ct)
		{
			return method(ct);
		}
	}
}
