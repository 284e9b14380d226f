/*
 * Single-method contract for placing an item at a given index.
 */
namespace Nornetix.CrossCutting.Data.SimpleList
{
    public interface IAbleToInsert<T>
    {
        void Insert(int index, T item);
    }
}
