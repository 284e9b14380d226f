namespace Nornetix.Core.Data.PassStatistics;

/// <summary>
/// One chart column: its legend name, its color as "#RRGGBB" and its Google Charts type, e.g.
/// "number".
/// </summary>
public record ChartRowDescriptionData
{
    public string Name { get; set; }
    public string Color { get; set; }
    public string Type { get; set; }
}
