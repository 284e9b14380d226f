/*
 * Awaits a Task<T> delegate and stores its value in Result, which holds default(T) until an
 * invocation finishes; a null or missing delegate produces default(T).
 */
using System.Threading.Tasks;
using System;
using System.Threading;

namespace Nornetix.Core.Presentation.Common.Methods
{
	public class AsyncMethod<T> : IAsyncMethod<T>
	{
		private readonly Func<Task<T>> method;

		public AsyncMethod()
		{
			this.method = () => Task.FromResult(default(T));
		}

		public AsyncMethod(Func<Task<T>> method)
		{
			this.method = method ?? (() => Task.FromResult(default(T)));
		}

		public T Result { get; private set; }

		public async Task InvokeAsync(System.Threading.CancellationToken ct)
		{
			this.Result = await this.method();
		}
	}
}
