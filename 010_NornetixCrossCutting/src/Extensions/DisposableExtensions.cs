/*
 * Provides a dispose call that any IDisposable reference can use, even a null one.
 */
using System;

namespace Nornetix.CrossCutting.Extensions
{
    public static class DisposableExtensions
    {
        public static void DisposeIfExists(this IDisposable disposable)
        {
            // Extension calls work on null receivers, so a null reference is ignored.
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
