using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Common.Methods
{
	/// <summary>
	/// Logs when the wrapped method starts, how long it took, and its error, which it rethrows.
	/// The message is read at each run. Without WithLogging the logger comes from ObjectFactory.
	/// </summary>
	public class LogOperationAsyncMethod : IAsyncMethod, IWithLogger
	{
		private readonly IAsyncMethod method;
		private readonly Func<string> message;

		public LogOperationAsyncMethod(IAsyncMethod method, string message)
			: this(method, () => message)
		{
		}

		public LogOperationAsyncMethod(IAsyncMethod method, Func<string> message)
		{
			this.method = method;
			this.message = message;
		}

		public ILogger Logger { get; set; }

		public async Task InvokeAsync(CancellationToken ct)
		{
			var logger = Logger ??= ObjectFactory.Instance.Get<ILogger>();
			var text = message();
			var sw = Stopwatch.StartNew();
			logger.Debug($"{text}: started.");
			try
			{
				await method.InvokeAsync(ct);
				logger.Debug($"{text}: done in {sw.ElapsedMilliseconds}ms.");
			}
			catch (Exception e)
			{
				logger.Error($"{text}: failed after {sw.ElapsedMilliseconds}ms with {e.GetType().Name}. {e.Message}");
				throw;
			}
		}
	}
}
