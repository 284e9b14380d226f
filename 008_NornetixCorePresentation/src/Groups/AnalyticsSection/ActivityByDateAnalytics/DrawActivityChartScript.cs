/*
 * Builds the JavaScript that draws a Google column chart. It defines the data table from the
 * current description, adds the serialized rows, and draws into the element with id chart-holder
 * once the charts library has loaded.
 */
using System;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Newtonsoft.Json;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics
{
    public class DrawActivityChartScript : IChartScript
    {
        private readonly Func<DataTable> dataDescription;

        public DrawActivityChartScript(Func<DataTable> dataDescription)
        {
            this.dataDescription = dataDescription;
        }

        public string Resolve(object data, IJson options)
        {
            // The description's definition must declare a variable named dataTable, since the
            // script calls addRows on it. Doubled braces are escapes in the interpolated string,
            // and options are inserted through their string form.
            return $@"
                    function drawChartWithOptions(chartData, options) {{
                        {dataDescription().Definition("dataTable")}

                        dataTable.addRows(chartData);

                        var chart = new google.visualization.ColumnChart(document.getElementById('chart-holder'));

                        chart.draw(dataTable, options);
                    }}

                    google.charts.setOnLoadCallback(function () {{
                        drawChartWithOptions({
                            JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented)
                        }, {options});
                    }});
                ";
        }
    }
}
