/*
 * Like NowFrom but on UTC: the gap from the given start to UTC now is fixed at construction, and
 * the time then advances.
 */
namespace Nornetix.CrossCutting.Data.Primitives;

public class UtcNowFrom : IDateTime
{
    private readonly TimeSpan delta;

    public UtcNowFrom(DateTime now) => delta = new UtcNow().DateTime - now;

    public DateTime DateTime => new UtcNow().DateTime - delta;
}
