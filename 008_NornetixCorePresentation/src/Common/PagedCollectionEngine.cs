/*
 * Tracks skip-and-take paging for sources that return plain pages. It prefers the result's
 * reported total to decide when to stop, and otherwise stops on a short page.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Common;

internal class PagedCollectionEngine<T> : IInfiniteCollectionEngine<T>
{
    private int _skip;
    private readonly int _chunkSize;
    private readonly bool _countTotal;
    private bool _hasMore = true;

    public PagedCollectionEngine(int chunkSize, bool countTotal = false)
    {
        _chunkSize = chunkSize;
        _countTotal = countTotal;
    }

    public TakeOptions FirstChunkTakeOptions() => new TakeOptions { Skip = 0, Take = _chunkSize, Count = _countTotal };
    public TakeOptions NextChunkTakeOptions() => new TakeOptions { Skip = _skip, Take = _chunkSize, Count = _countTotal };

    public void ResultTaken(TakeResult<T> result)
    {
        // A Take of -1 in the result ends paging at once, whatever the items or total.
        if (result.Take == -1)
        {
            _hasMore = false;
            return;
        }
            
        // The stop test uses the result's own Skip and Take; with a total of 45 and a chunk of 20,
        // Skip 20 plus Take 20 is 40, so skip moves to 40, and the next result's 40 plus 20 is 60,
        // which ends paging.
        if (result.Total.HasValue)
        {
            var skipTake = result.Skip + result.Take;
            if (skipTake < result.Total)
                _skip += _chunkSize;
            else
                _hasMore = false;
        }
        else
        {
            // Without a total, a page shorter than the chunk size ends paging, and a full page
            // advances skip by one chunk.
            if (result.Items.Count < _chunkSize)
                _hasMore = false;
            else 
                _skip += _chunkSize;
        }
    }

    public bool HasMore()
    {
        return _hasMore;
    }

    public void Reset()
    {
        _skip = 0; 
        _hasMore = true;
    }
}
