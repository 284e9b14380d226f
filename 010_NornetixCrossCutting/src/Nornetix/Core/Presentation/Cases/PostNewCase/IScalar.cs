/*
 * Contract that wraps a single value of type T in a read-only property.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public interface IScalar<T>
    {
        public T Value { get; }
    }
}
