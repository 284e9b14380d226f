/*
 * Factory methods that wrap chart data in the right IData adapter and return a
 * DataForAdjustedHeightNotStacked. Reading its Value gives a copy padded toward the minimum
 * height. One overload takes ActivityByResidentPeriodData; the other takes a raw list of
 * descriptions with its row data.
 */
using System.Collections;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts.BarChartHeightAdjusting;

public class DataForAdjustedHeight
{
    public static IScalar<ActivityByResidentPeriodData> For(ActivityByResidentPeriodData data,
        int minHeight, int barHeight)
    {
        // The adapter takes the clone, data and description accessors from the data object itself.
        return new DataForAdjustedHeightNotStacked<ActivityByResidentPeriodData>(
            new ArrayListDataProtocol<ActivityByResidentPeriodData>(data,
                x => x.DeepClone(), x => x.Data, x => x.Description), minHeight, barHeight);
    }

    public static IScalar<(List<ChartRowDescriptionData> description, List<ArrayList> data)> For(
        List<ChartRowDescriptionData> description,
        List<ArrayList> data,
        int minHeight, int barHeight)
    {
        // The raw pair goes through ChartDataWithDescriptionProtocol, whose DeepClone copies both
        // lists.
        return new DataForAdjustedHeightNotStacked<
            (List<ChartRowDescriptionData> description, List<ArrayList> data)>(
            new ChartDataWithDescriptionProtocol(description, data), minHeight, barHeight);
    }
}
