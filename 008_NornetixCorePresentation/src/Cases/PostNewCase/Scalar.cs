/*
 * Holds a single value, fixed at construction, behind the IScalar interface.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public class Scalar<T> : IScalar<T>
    {
        public T Value { get; }

        public Scalar(T value)
        {
            Value = value;
        }
    }
}
