/*
 * Single-method contract for collections that accept new items.
 */
namespace Nornetix.CrossCutting.Data.SimpleList
{
    public interface IAbleToAdd<T>
    {
        void Add(T item);
    }
}
