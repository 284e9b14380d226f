using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Executes a <see cref="Func{TResult}" /> method until either it returns <see langword="true" />
/// or <see cref="Timeout" /> is elapsed.
/// </summary>
public class WaitForCompleteMethod : IAsyncMethod<bool>
{
   /// <summary>
   /// Each constructor assigns exactly one of the two delegates.
   /// </summary>
   private readonly Func<bool>? conditionAction;

   private readonly Func<Task<bool>>? conditionActionAsync;

   public WaitForCompleteMethod(Func<Task<bool>> conditionActionAsync)
   {
      this.conditionActionAsync = conditionActionAsync;
   }

   public WaitForCompleteMethod(Func<bool> conditionAction)
   {
      this.conditionAction = conditionAction;
   }

   /// <summary>
   /// Determines how long the <see cref="Task.Delay(TimeSpan, CancellationToken)" /> to run before checking the
   /// condition.
   /// </summary>
   public TimeSpan DelayTime { get; set; } = TimeSpan.FromSeconds(1);

   /// <summary>
   /// Controls the elapsed time since the task was started.
   /// Read it after the task is completed.
   /// </summary>
   public TimeSpan TimeElapsed { get; private set; } = 0.Seconds();

   /// <summary>
   /// Determines how long to check the <see cref="conditionAction" /> before timeout.
   /// </summary>
   public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);

   #region Interface Implementations

   /// <summary>
   /// Starts <see cref="WaitForCompleteMethod" />.
   /// </summary>
   /// <remarks>
   /// When the condition returns true, sets <see cref="Result" /> to <see langword="true" />.
   /// Otherwise, after the timeout is elapsed, sets it to false.
   /// </remarks>
   public async Task InvokeAsync(CancellationToken ct)
   {
      // TimeElapsed is reset first, so a value from a previous run is not kept while this one
      // runs.
      TimeElapsed = 0.Seconds();

      var start = DateTime.Now;
      // DateTime.Now.Add(TimeSpan.MaxValue) would throw on overflow. Mapping it to
      // DateTime.MaxValue means waiting only for the condition or cancellation.
      var end = Timeout.Equals(TimeSpan.MaxValue)
         ? DateTime.MaxValue // Handles overflow
         : DateTime.Now.Add(Timeout);

      // The condition is checked first, then the loop delays. With the defaults (30 s timeout, 1 s
      // delay), that gives about 30 checks.
      while (DateTime.Now < end)
      {
         // Cancellation leaves the loop like a timeout: Result false, TimeoutElapsed true, nothing
         // thrown.
         if (ct.IsCancellationRequested)
            break;

         // Result and TimeoutElapsed are written on every exit, replacing values from an earlier
         // run.
         if (await CheckConditionAsync())
         {
            Result = true;
            TimeoutElapsed = false;
            TimeElapsed = DateTime.Now - start;

            return;
         }

         // Stop if timeout is less than the minimum
         if (Timeout < DelayTime)
            break;

         // A cancelled delay is swallowed here. The next pass sees the cancelled token and exits.
         // Example: with Timeout 0.5 s and DelayTime 1 s, the condition is checked once and then
         // the loop breaks before any delay.
         try
         {
            await Task.Delay(DelayTime, ct);
         }
         catch (Exception)
         {
         }
      }

      TimeoutElapsed = true;
      Result = false;
      TimeElapsed = DateTime.Now - start;
   }

   #endregion

   /// <summary>
   /// Invokes <see cref="conditionAction" /> or <see cref="conditionActionAsync" />
   /// depending on which one was provided.
   /// </summary>
   private async Task<bool> CheckConditionAsync()
   {
      // The async delegate is checked first. The sync one is used only when the async one is null.
      return conditionActionAsync != null
         ? await conditionActionAsync()
         : conditionAction!();
   }

   /// <summary>
   /// Controls the value returned by the <see cref="Func{TResult}" /> method.
   /// Use it after the task is completed.
   /// </summary>
   public bool Result { get; private set; }

   /// <summary>
   /// Controls whether the task has been elapsed due to timeout.
   /// If the <see cref="Result" /> is false, you can check this if the task times out.
   /// Read it after the task is completed.
   /// </summary>
   public bool TimeoutElapsed { get; private set; }
}
