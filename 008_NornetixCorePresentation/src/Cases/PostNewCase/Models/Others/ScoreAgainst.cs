// ReSharper disable InconsistentNaming

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;

/// <summary>
/// Shows a score with a leading minus and one decimal, for example 2.34 as "-2.3".
/// </summary>
public struct ScoreAgainst
{
    private readonly double value;

    public ScoreAgainst(double value)
    {
        this.value = value;
    }

    public override string ToString() =>
        $"-{value:#0.0}";
}
