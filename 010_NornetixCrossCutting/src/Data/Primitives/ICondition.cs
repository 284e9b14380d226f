/*
 * Contract for anything that reports whether its condition is currently satisfied.
 */
namespace Nornetix.CrossCutting.Data.Primitives
{
    public interface ICondition
    {
        bool IsSatisfied { get; }
    }
}
