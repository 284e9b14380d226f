/*
 * Tracking scope with its own impression stream, calls to start and stop tracking, and calls to
 * add and remove items.
 */
using System;
using NullGuard;

namespace Nornetix.Core.Presentation.Impressions
{
    public interface ITrackingScope
    {
        IObservable<Impression> Impressions { get; }
        void StartTracking();
        void StopTracking();
        void AddItem(IImpressionItem item);
        void RemoveItem(IImpressionItem item);
    }
}
