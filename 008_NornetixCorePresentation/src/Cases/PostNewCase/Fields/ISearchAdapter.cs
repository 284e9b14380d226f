/*
 * Extends the untyped ISearchAdapter with an Undefined value of type T.
 */
using Nornetix.Core.Data.Cases;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public interface ISearchAdapter<T> : ISearchAdapter
{
    T Undefined { get; }
}
