using System.Collections;
using Nornetix.Core.Data.PassStatistics;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts.BarChartHeightAdjusting;

/// <summary>
/// Reads the data rows and descriptions of any value through the given accessors, and clones it
/// through the given copy.
/// </summary>
public class ArrayListDataProtocol<T> : IData<T>
{
    private readonly T value;
    private readonly Func<T, T> clone;
    private readonly Func<T, List<ArrayList>> data;
    private readonly Func<T, List<ChartRowDescriptionData>> description;

    public ArrayListDataProtocol(T value, Func<T, T> clone, Func<T, List<ArrayList>> data,
        Func<T, List<ChartRowDescriptionData>> description)
    {
        this.value = value;
        this.clone = clone;
        this.data = data;
        this.description = description;
    }

    public IData<T> DeepClone() => new ArrayListDataProtocol<T>(clone(value), clone, data, description);

    public T Value => value;

    public List<ArrayList> Data => data(value);

    public List<ChartRowDescriptionData> Description => description(value);
}
