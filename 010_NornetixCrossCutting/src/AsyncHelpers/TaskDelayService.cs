/*
 * Implements the delay contract with Task.Delay, so awaiting it really waits for the given span.
 */
using System;
using System.Threading.Tasks;

namespace Nornetix.CrossCutting.AsyncHelpers
{
    public class TaskDelayService : IDelayService
    {
        public Task DelayAsync(TimeSpan time)
        {
            return Task.Delay(time);
        }
    }
}
