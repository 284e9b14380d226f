/*
 * Matches the descriptions reported by a chart data set to known column definitions, yielding one
 * column per description in the same order. The matching is redone on each enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.Core.Data.PassStatistics;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics
{
  public class AdjustedChartRows : IEnumerable<ChartRowDescription>
  {
    private readonly ChartRowDescription[] original;
    private readonly IReportGoogleChartDataSet data;
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public AdjustedChartRows(ChartRowDescription[] original, IReportGoogleChartDataSet data)
    {
      this.original = original;
      this.data = data;
    }

    public IEnumerator<ChartRowDescription> GetEnumerator()
    {
      // Longest alias comes first, so for a description such as 'total time spent' an alias 'total
      // time' wins over a shorter alias 'time' that it also contains.
      var sortedByDesc = original
        .OrderByDescending(x => x.Alias.Length)
        .ToArray();

      var adjusted = new List<ChartRowDescription>();
      // When the counts agree, the original columns are returned unchanged and in their own order,
      // with no alias matching.
      if (data.GetDescriptions(original).Count() == original.Length)
      {
        return original.ToList().GetEnumerator();
      }
      foreach (var description in data.GetDescriptions(original))
      {
        var possibleColumn = sortedByDesc.FirstOrDefault(x => description.ToLower().Contains(x.Alias.ToLower()));
        if (possibleColumn == null)
        {
          logger.Debug($"No column for description '{description}'");
        }
        else if(adjusted.Any(x => x.Name == possibleColumn.Name))
        {
          logger.Debug($"Duplicated column for description '{description}'");
        }
        else
        {
          adjusted.Add(possibleColumn);
          continue;
        }
        // Unmatched or repeated descriptions still get a placeholder column so later positions
        // stay aligned. It copies legend and tooltip flags from original[0], so original must not
        // be empty here.
        adjusted.Add(
          new ChartRowDescription(
            new ChartRowDescriptionData
            {
              Name = "*",
              Color = "#000000",
              Type = "number"
            }
          )
          {
            VisibleInLegend = original[0].VisibleInLegend,
            WithTooltip = original[0].WithTooltip
          }
        );
      }
      return adjusted.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
