namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

/// <summary>
/// Whether an evidence speaks for or against a poll option.
/// </summary>
public record Confrontation(bool IsFor)
{
    public static Confrontation IsAgainst { get; } = new(false);
}
