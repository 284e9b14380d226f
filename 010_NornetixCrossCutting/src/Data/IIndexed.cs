/*
 * Contract for items that carry an integer index which can be read and written.
 */
namespace Nornetix.CrossCutting.Data
{
    public interface IIndexed
    {
        int Index { get; set; }
    }
}
