/*
 * Immutable record pairing an event's sender with its arguments; the protected copy constructor
 * copies both properties for with-expressions.
 */
namespace Nornetix.CrossCutting.Data.SimpleList;

public record ReactiveEvent<TSender, TArgs>
{
    public TSender Sender { get; init; }
    public TArgs Args { get; init; }
    protected ReactiveEvent(ReactiveEvent<TSender, TArgs> original)
    {
        Sender = original.Sender;
        Args = original.Args;
    }
    public ReactiveEvent() {  }
}
