/*
 * Wraps a producer so it runs only when the condition holds; otherwise the fallback, null by
 * default, is returned without calling the producer.
 */
using System;

namespace Nornetix.CrossCutting.Data
{
    public static class Conditionally
    {
        public static Func<T> Return<T>(this Func<T> item, Func<bool> when, T fallback = null)
            where T : class
        {
            return () => when() ? item() : fallback;
        }
    }
}
