using System;
using System.Linq;
using System.Threading;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Sorting;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Cases;

/// <summary>
/// Keyword search limited to the given content types, page by page with the default sort; each
/// hit is mapped to an item by select.
/// </summary>
public class KeywordSearchAdapter<T>(T undefined, ISearchService searchService, ItemType[] types, Func<KeywordSearchHit, T> select) : IKeywordSearchAdapter<T>
{
  public T Undefined => undefined;

  public T GetItemFrom(KeywordSearchHit hit) => select(hit);

  public InfiniteCollectionEx<KeywordSearchHit> StartSearch(string query, CancellationToken token)
  {
    var contentType = string.Join(",", types.Select(x => ((int)x).ToString()));
    return InfiniteCollection.PagedEx<KeywordSearchHit>(async (options, ct) =>
    {
      using var linked = CancellationTokenSource.CreateLinkedTokenSource(token, ct);
      return (await searchService.KeywordSearch(options, query, null, contentType, new SortParameters().Get(), linked.Token)).SearchHits;
    });
  }
}
