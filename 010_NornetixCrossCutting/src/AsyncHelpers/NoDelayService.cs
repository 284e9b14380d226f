/*
 * Implements the delay contract by returning an already completed task, so the requested time span
 * is ignored.
 */
using System;
using System.Threading.Tasks;

namespace Nornetix.CrossCutting.AsyncHelpers
{
    public class NoDelayService : IDelayService
    {
        public Task DelayAsync(TimeSpan time)
        {
            return Task.CompletedTask;
        }
    }
}
