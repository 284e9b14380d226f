/*
 * Disposable timer that raises Tick with a TimeSpan value.
 */
using System;

namespace Nornetix.Core.Presentation.QBank.TestExecution
{
    public interface ITestTimer : IDisposable
    {
        event Action<TimeSpan> Tick;
    }
}
