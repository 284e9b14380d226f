/*
 * Generic contract whose implementers return a deep clone typed as T.
 */
namespace Nornetix.Core.Data.Cases.PostNewCase
{
    public interface IRecord<T>
    {
        public T DeepClone();
    }
}
