/*
 * Single-method contract for removing a given item from a collection.
 */
namespace Nornetix.CrossCutting.Data.SimpleList
{
    public interface IAbleToRemove<T>
    {
        void Remove(T item);
    }
}
