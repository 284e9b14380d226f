/*
 * Keyword search adapter: StartSearch yields cancellable, incrementally loaded KeywordSearchHit
 * results, and GetItemFrom maps each hit to a T.
 */
using System.Threading;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public interface IKeywordSearchAdapter<T> : ISearchAdapter<T>
{
    T GetItemFrom(KeywordSearchHit hit);
    InfiniteCollectionEx<KeywordSearchHit> StartSearch(string query, CancellationToken token);
}
