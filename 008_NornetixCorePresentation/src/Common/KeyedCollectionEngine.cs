/*
 * Tracks the paging position for sources that return a continuation hint. It counts skipped items
 * and stops as soon as a chunk comes back short.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Common;

internal class KeyedCollectionEngine<T> : IInfiniteCollectionEngine<T>
{
    private string? _hint;
    private readonly int _chunkSize;
    private readonly bool _countTotal;

    private int _skip = 0;
    private bool _hasMore = true;

    public KeyedCollectionEngine(int chunkSize, bool countTotal = false)
    {
        _chunkSize = chunkSize;
        _countTotal = countTotal;
    }

    public TakeOptions FirstChunkTakeOptions() => new TakeOptions { Hint = null, Skip = 0, Take = _chunkSize, Count = _countTotal };
    /// <summary>
    /// A total count is requested only while no hint is held and counting is enabled, which in
    /// practice means the first request after a reset.
    /// </summary>
    public TakeOptions NextChunkTakeOptions() => new TakeOptions { Hint = _hint, Skip = _skip, Take = _chunkSize, Count = _hint is null && _countTotal == true };

    /// <summary>
    /// With a chunk size of 20, a result of 20 items moves skip to 20 and keeps the result's
    /// NextHint, while a result of 7 items ends paging and leaves the hint unchanged. A full final
    /// chunk still leaves HasMore true, so one more request is made.
    /// </summary>
    public void ResultTaken(TakeResult<T> result)
    {
        var take = result.Items.Count;
        _skip += take;
        if (take < _chunkSize)
            _hasMore = false;
        else
            _hint = result.NextHint;
    }

    public bool HasMore()
    {
        return _hasMore;
    }

    public void Reset()
    {
        _hint = null;
        _hasMore = true;
        _skip = 0;
    }
}
