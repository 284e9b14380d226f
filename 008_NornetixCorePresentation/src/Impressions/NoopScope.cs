/*
 * Tracking scope that does nothing: it emits no impressions and ignores every item and every start
 * or stop call. Instance provides one shared copy.
 */
using System;
using System.Reactive.Linq;

namespace Nornetix.Core.Presentation.Impressions
{
    public class NoopScope : ITrackingScope
    {
        public IObservable<Impression> Impressions => Observable.Empty<Impression>();
        public static NoopScope Instance { get; } = new NoopScope();
        public void AddItem(IImpressionItem item)
        {
        }

        public void RemoveItem(IImpressionItem item)
        {
        }

        public void StartTracking()
        {
        }
        public void StopTracking()
        {
        }
    }
}
