/*
 * Decorator that awaits the inner method and catches every exception it throws, cancellation
 * included, so the returned Task completes without a fault; failures reach only Logger, which
 * stays silent unless WithLogging sets one.
 */
using System;
using System.Threading.Tasks;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Common.Methods
{
	public class FailSafeAsyncMethod : IAsyncMethod, IWithLogger
	{
		public ILogger Logger { get; set; } = ILogger.Silent;

		private readonly IAsyncMethod method;

		public FailSafeAsyncMethod(IAsyncMethod method)
		{
			this.method = method;
		}

		public async Task InvokeAsync(System.Threading.CancellationToken ct)
		{
			try
			{
				await this.method.InvokeAsync(ct);
			}
			catch (WellKnownServiceException e)
			{
				// Service failures log only the status code and type name, not the full exception
				// text.
				Logger.Error($@"Failed to execute async method with ServiceException {e.StatusCode} and {e.GetType().Name}");
			}
			catch (Exception e)
			{
				Logger.Error($@"Failed to execute async method with {e.GetType().Name}. {e}");
			}
		}
	}
}
