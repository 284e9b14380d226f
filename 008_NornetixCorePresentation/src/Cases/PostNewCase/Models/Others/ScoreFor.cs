// ReSharper disable InconsistentNaming

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;

/// <summary>
/// Shows a score with a leading plus and one decimal, for example 3 as "+3.0".
/// </summary>
public struct ScoreFor
{
    private readonly double value;

    public ScoreFor(double value)
    {
        this.value = value;
    }

    public override string ToString() =>
        $"+{value:#0.0}";
}
