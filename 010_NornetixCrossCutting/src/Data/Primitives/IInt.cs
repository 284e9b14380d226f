/*
 * Contract that wraps a single read-only integer value.
 */
namespace Nornetix.CrossCutting.Data.Primitives
{
    public interface IInt
    {
        public int Int { get; }
    }
}
