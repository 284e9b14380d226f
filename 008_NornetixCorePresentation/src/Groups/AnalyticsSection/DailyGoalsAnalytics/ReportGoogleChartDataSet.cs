/*
 * Reads chart data, expected as an ArrayList of JArray rows, into description strings.
 * FulfilledDataFromGoogleChartDataSet picks the first row with a meaningful value after index 0,
 * or else the last row. ReportGoogleChartDataSet's GetDescriptions reads that row's cells.
 * TryParse turns any exception from building the set into false plus logging.
 */
using System.Collections;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Newtonsoft.Json.Linq;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class FulfilledDataFromGoogleChartDataSet
{
    private readonly JArray descriptions;

    public FulfilledDataFromGoogleChartDataSet(ArrayList root)
    {
        // Each row is assigned in turn and the loop returns at the first one holding a real value.
        // For rows ["a",0,null] and ["b","3"], the second row is kept. With no such row the last
        // row remains, and an empty root leaves null.
        foreach (var r in root)
        {
            descriptions = r.CastTo<JArray>();

            for (var i = 1; i < descriptions.Count; i++)
            {
                var value = descriptions[i].ToString();

                // Blank text, "0" and "null" all count as empty cells.
                if (value.IsNullOrWhiteSpaceString() == false && value != "0" && value != "null")
                {
                    return;
                }
            }
        }
    }

    public JArray Description => descriptions;
}

public class ReportGoogleChartDataSet : IReportGoogleChartDataSet
{
    private readonly ArrayList root;
    private readonly JArray descriptions;

    public ReportGoogleChartDataSet(object data)
    {
        root = data.CastTo<ArrayList>();
        // The null from an empty root becomes an empty array, so GetDescriptions then returns
        // nothing.
        descriptions = new FulfilledDataFromGoogleChartDataSet(root).Description ?? new JArray();
    }

    public IEnumerable<string> GetDescriptions(ChartRowDescription[] columns)
    {
        var result = new List<string>();

        // Needs at least one column; an empty array throws here. With tooltips, cells 2, 4, 6 and
        // so on are taken, so a 5-cell row gives cells 2 and 4; without tooltips, cells 1 to 4.
        if (columns[0].WithTooltip)
        {
            for (var i = 2; i < descriptions.Count; i += 2)
            {
                var descriptionElement = descriptions[i];
                result.Add(descriptionElement.ToString());
            }
        }
        else
        {
            for (var i = 1; i < descriptions.Count; i++)
            {
                var descriptionElement = descriptions[i];
                result.Add(descriptionElement.ToString());
            }
        }   

        return result;
    }

    /// <summary>
    /// On failure, logs a debug note, the exception and a dump of the input, then returns false
    /// with dataSet null.
    /// </summary>
    public static bool TryParse(object data, out ReportGoogleChartDataSet dataSet)
    {
        try
        {
            dataSet = new ReportGoogleChartDataSet(data);
            return true;
        }
        catch (Exception ex)
        {
            ObjectFactory.Instance.Get<ILogger>().Debug("Cannot parse GoogleChartData.");
            ObjectFactory.Instance.Get<ILogger>().Error(ex);
            ObjectFactory.Instance.Get<ILogger>().Dump(data);
        }

        dataSet = null;
        return false;
    }
}
