/*
 * Chart data holder with a value, data rows stored as ArrayLists, and row descriptions. Its
 * DeepClone returns another IData<T>.
 */
using Nornetix.Core.Data.PassStatistics;
using System.Collections;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts.BarChartHeightAdjusting
{
    public interface IData<T>
    {
        IData<T> DeepClone();
        T Value { get; }
        List<ArrayList> Data { get; }
        List<ChartRowDescriptionData> Description { get; }
    }
}
