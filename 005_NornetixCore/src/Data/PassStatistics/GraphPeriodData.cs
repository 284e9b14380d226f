/*
 * Groups chart row descriptions with seven untyped data lists, one for each time grouping of the
 * same chart.
 */
using System.Collections;
using Newtonsoft.Json;

namespace Nornetix.Core.Data.PassStatistics;

public record GraphPeriodData
{
    public List<ChartRowDescriptionData> Description { get; set; } = [];

    /// <summary>
    /// The data lists are get-only and start empty, so callers fill them in place; ArrayList
    /// accepts elements of any type.
    /// </summary>
    public ArrayList DataFirstDecade { get; } = [];

    public ArrayList DataSecondDecade { get; } = [];

    public ArrayList DataThirdDecade { get; } = [];

    public ArrayList DataTheeMonthWeekly { get; } = [];

    public ArrayList DataMonthly { get; } = [];

    public ArrayList DataQuarterly { get; } = [];

    public ArrayList DataYearly { get; } = [];
}
