/*
 * Pairs a value with its index and prints it as "[2]: value" when the index is 2.
 */
namespace Nornetix.CrossCutting.Data.SimpleList;

public class CollectionItem<T>
{
    public int IndexInArray { get; set; }
    public T Value { get; set; }

    public override string ToString() => $"[{IndexInArray}]: {Value}";
}
