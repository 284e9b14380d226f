/*
 * Shows a frozen copy of the clipboard's items through the ordinary search view model. The base
 * SearchViewModel gets a private IPubmedService whose Search pages over a local list instead of
 * calling a server. MakeSnapshot fills that list from the clipboard's current items. Later
 * clipboard changes appear only after MakeSnapshot is called again. Every other service member
 * throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Pubmed
{
    public class ClipboardSnapshotViewModel : SearchViewModel
    {
        public ClipboardSnapshotViewModel(ClipboardViewModel clipboard)
            : base(new ClipboardSnapshotService(clipboard))
        {
            Initialize(10, 100);
        }

        /// <summary>
        /// The cast holds because the constructor always passes a ClipboardSnapshotService to the
        /// base class. This call only replaces the list, and results change on the next Search.
        /// </summary>
        public void MakeSnapshot()
        {
            ((ClipboardSnapshotService)_service).MakeSnapshot();
        }

        /// <summary>
        /// Copy shallow search results from the Clipboard service
        /// </summary>
        private class ClipboardSnapshotService : IPubmedService
        {
            /// <summary>
            /// The snapshot is replaced by a new list on each MakeSnapshot, and Search reads
            /// whichever list is current at the time of the call.
            /// </summary>
            private IList<SearchResultItem> _items;
            private ClipboardViewModel _clipboard;

            public ClipboardSnapshotService(ClipboardViewModel clipboard)
            {
                _items = new List<SearchResultItem>();
                _clipboard = clipboard;
            }

            // Copy search results 
            public void MakeSnapshot()
            {
                _items.Clear();

                // The clipboard is enumerated once, here, so the list reflects its contents at
                // this moment.
                _items = new List<SearchResultItem>(_clipboard.Select(CopyShortInfo));
            }

            // Copy only brief fields
            private static SearchResultItem CopyShortInfo(SearchResultItem item)
            {
                return new SearchResultItem
                {
                    Authors = item.Authors,
                    CreationDate = item.CreationDate,
                    EPublishingDate = item.EPublishingDate,
                    FirstPage = item.FirstPage,
                    Issue = item.Issue,
                    LastPage = item.LastPage,
                    OtherIds = item.OtherIds,
                    PmcId = item.PmcId,
                    PublishingDate = item.PublishingDate,
                    IssueDate = item.IssueDate,
                    PubmedId = item.PubmedId,
                    Source = item.Source,
                    SourceShort = item.SourceShort,
                    Title = item.Title,
                    Volume = item.Volume
                };
            }

            public async Task<TakeResult<SearchResultItem>> Search(string query, TakeOptions options)
                => await Search(query, options, CancellationToken.None);

            /// <summary>
            /// The query and token are ignored, and the result is built synchronously. Total counts
            /// the whole snapshot before paging. Skip and a numeric Hint are applied one after the
            /// other. For example, with 30 items, Skip 10, Hint "5" and Take 10, the result holds
            /// items 16 to 25 and Total is 30. A null or non-numeric Hint is ignored. NextHint is
            /// always null, Skip is reported as 0, and Take reports how many items came back.
            /// </summary>
            public Task<TakeResult<SearchResultItem>> Search(string query, TakeOptions options, CancellationToken ct)
            {
                IEnumerable<SearchResultItem> resultSet = _items ?? new List<SearchResultItem>();

                var total = resultSet.Count();

                if (options != null && options.Skip > 0)
                {
                    resultSet = resultSet.Skip(options.Skip);
                }

                if (options != null && int.TryParse(options.Hint, out int hintSkip))
                {
                    resultSet = resultSet.Skip(hintSkip);
                }

                if (options != null && options.Take > 0)
                {
                    resultSet = resultSet.Take(options.Take);
                }

                return Task.FromResult(
                    new TakeResult<SearchResultItem>
                    {
                        Items = resultSet.ToList(),
                        NextHint = null,
                        Skip = 0,
                        Take = resultSet.Count(),
                        Total = total
                    });
            }

            public Task<string[]> Autocomplete(string query)
            {
                throw new InvalidOperationException();
            }

            public Task<string[]> Autocomplete(string query, CancellationToken ct)
            {
                throw new InvalidOperationException();
            }

            public Task<DocumentShortInfo> GetAbstract(int pmid)
            {
                throw new InvalidOperationException();
            }

            public Task<DocumentShortInfo> GetAbstract(int pmid, CancellationToken ct)
            {
                throw new InvalidOperationException();
            }

            public Task<DocumentFullInfo> GetFullArticle(int pmcid)
            {
                throw new InvalidOperationException();
            }

            public Task<DocumentFullInfo> GetFullArticle(int pmcid, CancellationToken ct)
            {
                throw new InvalidOperationException();
            }
        }
    }
}
