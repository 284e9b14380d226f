namespace Nornetix.Core.Presentation.Content;

using Nornetix.CrossCutting.Data.SimpleList;

/// <summary>
/// Cycles through 0, 20, 40, 60, 80 and 100, then back to 0. Integer division floors off-step
/// values: 45 gives (2+1)%6*20 = 60.
/// </summary>
public class StandardProgressValueIterator: IProgressValueIterator
{
    public int GetNext(int current)
        => ((current / 20) + 1) % 6 * 20;
}

/// <summary>
/// Returns the input, so progress never moves.
/// </summary>
public class FixedProgressValueIterator: IProgressValueIterator
{
    public int GetNext(int current)
        => current;
}
