/*
 * Search adapter that returns all of a query's matches in one cancellable asynchronous call.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

public interface IUniversalSearchAdapter<T> : ISearchAdapter<T>
{
    Task<IEnumerable<T>> SearchAsync(string query, CancellationToken token);
}
