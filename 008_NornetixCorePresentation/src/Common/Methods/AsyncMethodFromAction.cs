/*
 * Runs a synchronous Action and returns a completed Task; an exception from the action is thrown
 * directly rather than inside a Task.
 */
using System;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Common.Methods
{
	public class AsyncMethodFromAction : IAsyncMethod
	{
		private readonly Action action;

		public AsyncMethodFromAction(Action action)
		{
			this.action = action;
		}

		public Task InvokeAsync(System.Threading.CancellationToken ct)
		{
			action();

			return Task.CompletedTask;
		}
	}
}
