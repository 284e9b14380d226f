/*
 * Contract exposing an untyped Value together with a flag saying whether it is resolved.
 */
namespace Nornetix.CrossCutting.Data
{
    public interface IResolvable
    {
        bool IsResolved { get; }
        object Value { get; }
    }
}
