/*
 * A clock that runs from a chosen start: the gap to local now is fixed at construction, so the
 * returned time then advances normally.
 */
namespace Nornetix.CrossCutting.Data.Primitives;

public class NowFrom : IDateTime
{
    private readonly TimeSpan delta;

    public NowFrom(DateTime now) => delta = new Now().DateTime - now;

    public DateTime DateTime => new Now().DateTime - delta;
}
