/*
 * Serves search results from an in-memory data source: StartSearch filters the items with the
 * match strategy, converts each match to a SearchHit and hands back the whole result set at once,
 * while GetItemFrom maps a hit back to its item through the same convert delegate.
 */
using Nornetix.Core.Data.Searching;
using System;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.InMemoryAdapters;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using System.Linq;
using System.Threading;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Adapters.InMemoryAdapters;

public class InMemorySearchAdapter<T> : IElasticSearchAdapter<T>
{
    public InMemorySearchAdapter(IDataSource<T> dataSource, IMatchStrategy<T> matchStrategy, Func<T, SearchHit> convert)
    {
        this.dataSource = dataSource;
        this.matchStrategy = matchStrategy;
        this.convert = convert;
    }

    public T Undefined => this.dataSource.Undefined;

    public T GetItemFrom(SearchHit hit)
    {
        // Returns the first item whose converted Id equals the hit's Id, or default(T) rather than
        // Undefined when no item matches.
        return this.dataSource.Items.FirstOrDefault(x => this.convert(x).Id == hit.Id);
    }

    public IInfiniteCollectionEx<SearchHit> StartSearch(string query, CancellationToken token)
    {
        return new PredefinedInfiniteCollectionEx<SearchHit>(this.dataSource.Items.Where(x => this.matchStrategy.Matched(x, query)).Select(this.convert).ToArray());
    }

    private readonly IDataSource<T> dataSource;
    private readonly IMatchStrategy<T> matchStrategy;
    private readonly Func<T, SearchHit> convert;
}
