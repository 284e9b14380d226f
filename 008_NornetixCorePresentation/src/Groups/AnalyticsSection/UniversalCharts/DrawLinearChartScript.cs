/*
 * Builds the JavaScript that, once Google Charts has loaded, turns the serialized rows into a data
 * table and draws a line chart with the given options.
 */
using Newtonsoft.Json;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// Draws a line chart into 'chart-holder' from rows whose first row holds the column labels.
/// </summary>
public class DrawLinearChartScript : IChartScript
{
    /// <summary>
    /// The rows are serialized to JSON, while options goes in through its ToString, so its
    /// placeholders such as $width should already be set.
    /// </summary>
    public string Resolve(object data, IJson options)
    {
        // Doubled braces become single braces in the script. Drawing waits for setOnLoadCallback
        // so that it runs only after the package has loaded.
        return $@"
                    function drawChartWithOptions(chartData, options) {{
                        var dataTable = google.visualization.arrayToDataTable(chartData);

                        var chart = new google.visualization.LineChart(document.getElementById('chart-holder'));

                        chart.draw(dataTable, options);
                    }}

                    google.charts.setOnLoadCallback(function () {{
                        drawChartWithOptions({JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented)}, {options});
                    }});
                ";
    }
}
