/*
 * Predicate that tells whether a filter applies to a given item.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public interface IFilter<T>
{
    bool IsApplicable(T item);
}
