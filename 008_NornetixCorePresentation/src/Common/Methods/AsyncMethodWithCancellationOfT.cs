/*
 * Passes the caller's token to a Task<T> delegate and stores the awaited value in Result; a null
 * delegate yields default(T), and a faulting task leaves Result unchanged.
 */
using System.Threading.Tasks;
using System;
using System.Threading;

namespace Nornetix.Core.Presentation.Common.Methods
{
	public class AsyncMethodWithCancellation<T> : IAsyncMethod<T>
	{
		private readonly Func<CancellationToken, Task<T>> method;

		public AsyncMethodWithCancellation(Func<CancellationToken, Task<T>> method)
		{
			this.method = method ?? (ct => Task.FromResult(default(T)));
		}

		public T Result { get; private set; }

		public async Task InvokeAsync(System.Threading.CancellationToken ct)
		{
			this.Result = await this.method(ct);
		}
	}
}
