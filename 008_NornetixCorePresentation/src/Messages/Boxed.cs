namespace Nornetix.Core.Presentation.Messages;

/// <summary>
/// A value held by reference, so one instance can be read after it is set elsewhere.
/// </summary>
public class Boxed<T>
{
    public T Value { get; set; }
}
