using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Infrastructure.Exceptions;

namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Handles any exceptions with a logger message.
/// If there's an exception inside the execution of the method, the exception is swallowed,
/// registered in the logger, and the method exits as if it's normal.
/// </summary>
public class FailSafeMethod : IMethod, IWithLogger
{
   /// <summary>
   /// Calls to Invoke pass through to this wrapped method.
   /// </summary>
   private readonly IMethod method;

   public FailSafeMethod(IMethod method)
   {
      this.method = method;
   }

   #region IWithLogger Members

   public ILogger Logger { get; set; } = ILogger.Silent;

   #endregion

   #region Interface Implementations

   public void Invoke ()
   {
      // No exception ever leaves Invoke. The caller sees a normal return, and the failure shows
      // only in the logger.
      try
      {
         method.Invoke();
      }
      catch (WellKnownServiceException e)
      {
         // The service exception must be caught before the general handler so its status code is
         // logged.
         Logger.Error($"Failed to execute async method with ServiceException {e.StatusCode} and {e.GetType().Name}");
      }
      catch (Exception e)
      {
         Logger.Error("Failed to execute async method with " + e.GetType().Name);
      }
   }

   #endregion
}
