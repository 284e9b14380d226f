/*
 * Times one synchronous call of the wrapped method with a Stopwatch and logs the elapsed
 * milliseconds at debug level.
 */
using System.Diagnostics;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Measures an action's performance.
/// </summary>
public class MeasurePerformanceMethod : IMethod
{
   private readonly IMethod method;
   private readonly ILogger logger;

   public MeasurePerformanceMethod(IMethod method, ILogger logger)
   {
      this.method = method;
      this.logger = logger;
   }

   #region Interface Implementations

   public void Invoke()
   {
      var sw = new Stopwatch();
      sw.Start();

      // If the inner method throws, Stop and the log line are skipped, so failed calls are not
      // logged.
      method.Invoke();

      sw.Stop();

      var ms = sw.ElapsedMilliseconds;
      logger.Debug($"{method} executed: {ms:N}ms.");
   }

   #endregion
}
