/*
 * Adapts a list of row descriptions plus per-bar ArrayList rows to IData, so the height-adjusting
 * code can clone them and pad them with extra columns.
 */
using System.Collections;
using Nornetix.Core.Data.PassStatistics;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts.BarChartHeightAdjusting;

public class ChartDataWithDescriptionProtocol :
    IData<(List<ChartRowDescriptionData> description, List<ArrayList> data)>
{
    private readonly List<ChartRowDescriptionData> description;
    private readonly List<ArrayList> data;

    public ChartDataWithDescriptionProtocol(List<ChartRowDescriptionData> description, List<ArrayList> data)
    {
        this.description = description;
        this.data = data;
    }
    /// <summary>
    /// Copies each description record with `with { }` and each row into a new ArrayList. Columns
    /// inserted into the clone therefore leave these lists untouched, though the row elements
    /// themselves are copied by reference.
    /// </summary>
    public IData<(List<ChartRowDescriptionData> description, List<ArrayList> data)> DeepClone()
    {
        return new ChartDataWithDescriptionProtocol(
            description.Select(x => x with { }).ToList(),
            data.Select(x =>new ArrayList(x)).ToList());
    }

    /// <summary>
    /// Returns the same list instances as Data and Description, not copies.
    /// </summary>
    public (List<ChartRowDescriptionData> description, List<ArrayList> data) Value =>
        (description, data);

    public List<ArrayList> Data => data;
    public List<ChartRowDescriptionData> Description => description;
}
