using System.Reactive;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

/// <summary>
/// Ticks to its subscribers when it elapses; disposing it stops the ticks.
/// </summary>
public interface ITimer : IObservable<Unit>, IDisposable
{
}
