/*
 * One observed impression: the time it was seen and its untyped payload, both required when the
 * object is created.
 */
using System;

namespace Nornetix.Core.Presentation.Impressions
{
    public class Impression
    {
        public required DateTimeOffset ObservedOn { get; init; }
        public required object Data { get; init; }
    }
}
