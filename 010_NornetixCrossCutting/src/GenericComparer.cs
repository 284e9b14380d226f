/*
 * Wraps an equality delegate and a hash delegate as an IEqualityComparer; nulls are settled here,
 * so neither delegate ever sees null. The two delegates must agree: values they call equal need
 * the same hash.
 */
namespace Nornetix.CrossCutting
{
    /// <summary>
    /// Equality comparer built from an equality function and a hash function.
    /// </summary>
    public class GenericComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equals;
        private readonly Func<T, int> _hash;

        public GenericComparer(Func<T, T, bool> equals, Func<T, int> hash)
        {
            _equals = equals;
            _hash = hash;
        }

        public bool Equals(T x, T y)
        {
            // The same reference, or both null, is equal without calling the delegate.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            return x != null && y != null && _equals(x, y);
        }

        public int GetHashCode(T obj) => obj == null ? 0 : _hash(obj);
    }
}
