using System.Collections;
using System.Collections.Generic;

namespace Nornetix.Core.Data.PassStatistics;

/// <summary>
/// Record equality compares these lists by reference, so instances holding equal-content copies are
/// not equal.
/// </summary>
public record ActivityByDateGraphSinglePeriodData
{
    /// <summary>
    /// Description for chart rows
    /// 0th element - upper bound
    /// Nth element - ith description, then (i-1)st upper bound
    ///     into the rows component:
    ///         0th - higher than upper bound
    ///         Nth - from ith description to (i-1)st upper bound
    /// </summary>
    public List<ChartRowDescriptionData> Description { get; set; }

    /// <summary>
    /// list of rows for specific date, see component's page structure
    /// </summary>
    public List<ArrayList> Pages { get; set; }

    public ActivityByDateGraphSinglePeriodData()
    {
        // Both lists start empty, not null, so a new instance can be filled directly.
        Description = new();
        Pages = new();
    }
}
