/*
 * Describes an integer interval whose two ends can each be inclusive or exclusive.
 */
namespace Nornetix.CrossCutting.Data.RangeModels
{
    public interface IIntRange
    {
        bool IncludeLeft { get; }
        bool IncludeRight { get; }
        int Left { get; }
        int Right { get; }
    }
}
