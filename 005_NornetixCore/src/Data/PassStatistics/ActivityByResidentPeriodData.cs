using System.Collections;
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Data.PassStatistics;

/// <summary>
/// One month of a by-resident chart: column descriptions, rows, and the residents with nothing
/// entered in that month.
/// </summary>
public record ActivityByResidentPeriodData
{
    public int Year { get; set; }
    public int Month { get; set; }
    public List<ChartRowDescriptionData> Description { get; set; } = new();
    public List<ArrayList> Data { get; set; } = new();
    public List<UserInfo> NotEnteredUsers { get; set; } = new();

    /// <summary>
    /// A copy whose descriptions and rows can be changed without touching this one.
    /// </summary>
    public ActivityByResidentPeriodData DeepClone() => this with
    {
        Description = Description.Select(x => x with { }).ToList(),
        Data = Data.Select(x => new ArrayList(x)).ToList()
    };
}
