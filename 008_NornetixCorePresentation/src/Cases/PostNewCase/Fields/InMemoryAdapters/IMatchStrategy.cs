/*
 * Predicate that decides whether an item of type T matches a query string.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.InMemoryAdapters;

public interface IMatchStrategy<T>
{
    bool Matched(T item, string query);
}
