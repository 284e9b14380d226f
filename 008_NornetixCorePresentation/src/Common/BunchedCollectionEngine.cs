using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Common;

/// <summary>
/// One chunk per bunch key, passed as the hint, in the given order; paging ends after the last.
/// </summary>
internal class BunchedCollectionEngine<T> : IInfiniteCollectionEngine<T>
{
    private readonly string[] _bunches;
    private int _next;

    public BunchedCollectionEngine(string[] bunches)
    {
        _bunches = bunches ?? new string[0];
    }

    public TakeOptions FirstChunkTakeOptions() => Options(0);
    public TakeOptions NextChunkTakeOptions() => Options(_next);

    public void ResultTaken(TakeResult<T> result)
    {
        _next++;
    }

    public bool HasMore() => _next < _bunches.Length;

    public void Reset()
    {
        _next = 0;
    }

    private TakeOptions Options(int index) =>
        new TakeOptions { Hint = index < _bunches.Length ? _bunches[index] : null };
}
