/*
 * Wraps an IDateTime by passing its DateTime into a Deferred that is turned into a
 * Cached<DateTime>, and reads go through that wrapper's Value. Current copies the present value
 * into an immutable RawDateTime, and Abstract wraps a plain DateTime.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.CrossCutting.Data.Primitives;

public class DateTimeCached : IDateTime
{
    private readonly Cached<DateTime> value;

    public DateTimeCached(IDateTime matrix) => value = new Deferred<DateTime>(() => matrix.DateTime).Cached();

    public DateTime DateTime => value.Value;
}

public static class DateTimeExtensions
{
    public static IDateTime Cached(this IDateTime self) => new DateTimeCached(self);
    public static RawDateTime Current(this IDateTime self) => new(self.DateTime);
    public static IDateTime Abstract(this DateTime self) => new RawDateTime(self);
}
