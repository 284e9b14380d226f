/*
 * Single-method contract for removing the item found at a given index.
 */
namespace Nornetix.CrossCutting.Data.SimpleList
{
    public interface IAbleToRemoveAt<T>
    {
        void RemoveAt(int index);
    }
}
