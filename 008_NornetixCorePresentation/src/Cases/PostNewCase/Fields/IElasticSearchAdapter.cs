/*
 * Search adapter over SearchHit results: StartSearch returns a cancellable, incrementally loaded
 * hit collection, and GetItemFrom turns each hit into a T.
 */
using System.Threading;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public interface IElasticSearchAdapter<T> : ISearchAdapter<T>
{
    T GetItemFrom(SearchHit hit);
    IInfiniteCollectionEx<SearchHit> StartSearch(string query, CancellationToken token);
}
