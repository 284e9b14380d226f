/*
 * A stream of impressions, plus a factory for new tracking scopes.
 */
using System;
using NullGuard;

namespace Nornetix.Core.Presentation.Impressions
{
    public interface IImpressionTracker
    {
        IObservable<Impression> Impressions { get; }
        ITrackingScope NewScope();
    }
}
