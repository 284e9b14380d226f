/*
 * Turns a TimeSpan into an awaitable wait, using the given IDelayService or, when none is passed,
 * whatever SelfOrResolve returns.
 */
using System;
using System.Threading.Tasks;
using static Nornetix.CrossCutting.ObjectFactoryExtensions;

namespace Nornetix.CrossCutting.AsyncHelpers
{
    public static class DelayServiceExtensions
    {
        public static Task Delay(this TimeSpan timeSpan, IDelayService? delayService = null)
        {
            var service = delayService.SelfOrResolve();
            return service.DelayAsync(timeSpan);
        }
    }
}
