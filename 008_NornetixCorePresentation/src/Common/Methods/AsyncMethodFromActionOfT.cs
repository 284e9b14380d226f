/*
 * Calls a synchronous Func, stores its value in Result and returns a completed Task, so Result is
 * already set when InvokeAsync returns.
 */
using System;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Common.Methods
{
	public class AsyncMethodFromAction<T> : IAsyncMethod<T>
	{
		private readonly Func<T> action;

		public AsyncMethodFromAction(Func<T> action)
		{
			this.action = action;
		}

		public T Result { get; private set; }

		public Task InvokeAsync(System.Threading.CancellationToken ct)
		{
			this.Result = action();

			return Task.CompletedTask;
		}
	}
}
