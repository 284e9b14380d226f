using System.Collections;

namespace Nornetix.Core.Data.PassStatistics;

/// <summary>
/// Google Charts rows for the three daily reading charts.
/// </summary>
public record DailyReadingChartData
{
    public ArrayList Overall { get; set; }
    public ArrayList Learning { get; set; }
    public ArrayList Reinforcement { get; set; }
}
