namespace Nornetix.Core.Presentation.Content;

/// <summary>
/// Immutable pair of an average rating and its vote count. The double constructor narrows the
/// average to float, so precision beyond float is lost.
/// </summary>
public readonly struct ScoreValue
{
    public ScoreValue(float average, int votesCount)
    {
        Average = average;
        VotesCount = votesCount;
    }
    
    public ScoreValue(double average, int votesCount)
        : this((float) average, votesCount)
    {
    }

    public float Average { get; }

    public int VotesCount { get; }
}
