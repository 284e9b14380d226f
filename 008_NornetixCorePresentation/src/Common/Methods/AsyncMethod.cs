/*
 * Wraps a Task-returning delegate as IAsyncMethod; a null or missing delegate completes at once,
 * and the cancellation token is not passed to it.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Common.Methods
{
	public class AsyncMethod : IAsyncMethod
	{
		private readonly Func<Task> method;

		public AsyncMethod()
		{
			this.method = () => Task.CompletedTask;
		}

		public AsyncMethod(Func<Task> method)
		{
			this.method = method ?? (() => Task.CompletedTask);
		}

		public Task InvokeAsync(System.Threading.CancellationToken ct)
		{
			return this.method();
		}
	}
}
