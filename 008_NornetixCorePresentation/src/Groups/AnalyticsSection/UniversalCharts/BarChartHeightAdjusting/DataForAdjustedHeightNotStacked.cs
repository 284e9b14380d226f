/*
 * Pads a non-stacked bar chart with empty "No Data" series so it fills at least minHeight pixels.
 * Each read of Value pads a fresh deep clone and leaves the source unchanged.
 */
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts.BarChartHeightAdjusting;

public class DataForAdjustedHeightNotStacked<T> : IScalar<T>
{
    private readonly IData<T> data;
    private readonly int minHeight;
    private readonly int barHeight;

    public DataForAdjustedHeightNotStacked(IData<T> data, int minHeight, int barHeight)
    {
        this.data = data;
        this.minHeight = minHeight;
        this.barHeight = barHeight;
    }

    public T Value
    {
        get
        {
            // The clone is made first, so every return path hands back a copy.
            IData<T> result = data.DeepClone();


            // Empty data is returned unpadded, which also avoids First() on an empty list and
            // division by zero below.
            if (!data.Data.Any())
            {
                return result.Value;
            }

            int amountOfBars = data.Data.Count;
            // The element count is taken from the first row only.
            int amountOfElements = data.Data.First().Count;

            int amountOfPixels = amountOfBars * amountOfElements * barHeight;
            // The check is strict, so an exact fit still pads. With 2 bars of 3 elements at
            // barHeight 10 and minHeight 60, this gives (0/2/10)+1 = 1 extra column.
            if (amountOfPixels > minHeight)
            {
                return result.Value;
            }

            (int leftPart, int rightPart) =
                new DividedEquallyWithGreaterRightPart((minHeight - amountOfPixels) / amountOfBars / barHeight + 1);

            new IntEnumerable(1, leftPart).ForEach(_ =>
            {
                result.Description.Insert(1, new ChartRowDescriptionData
                {
                    Color = "#000000", Name = "No Data", Type = "number"
                });
                // Each row gets a zero at the same index as its new description, which keeps rows
                // aligned with the descriptions. Inserting at index 1 leaves entry 0 first.
                result.Data.ForEach(x => x.Insert(1, 0));
            });

            new IntEnumerable(1, rightPart).ForEach(_ =>
            {
                result.Description.Add(new ChartRowDescriptionData
                {
                    Color = "#000000", Name = "No Data", Type = "number"
                });
                // The right-part columns are appended after all existing ones.
                result.Data.ForEach(x => x.Add(0));
            });

            return result.Value;
        }
    }
}
