/*
 * Contract for awaiting a time span; each implementation decides whether any real waiting happens.
 */
using System;
using System.Threading.Tasks;

namespace Nornetix.CrossCutting.AsyncHelpers
{
    public interface IDelayService
    {
        Task DelayAsync(TimeSpan time);
    }
}
