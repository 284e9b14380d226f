/*
 * Central impression stream: every scope created by NewScope forwards its impressions into one
 * shared subject, and Impressions exposes that subject to subscribers.
 */
using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Impressions
{
    public class ImpressionTracker : IImpressionTracker
    {
        public IObservable<Impression> Impressions => impressions;

        public ITrackingScope NewScope()
        {
            var scope = new Scope();
            scope.Impressions.Subscribe(impressions);

            return scope;
        }

        public Subject<Impression> impressions = new Subject<Impression>();
    }
}
