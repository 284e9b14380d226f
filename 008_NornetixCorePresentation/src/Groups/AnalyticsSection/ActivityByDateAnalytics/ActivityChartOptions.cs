/*
 * Holds the options for the activity-by-date stacked bar chart as a JSON template and hands all
 * argument setting and text output to that template. Height and styling are fixed. $series is
 * bound in the constructor, and $width is left for callers to supply through Set.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics;

public class ActivityChartOptions : IJson
{
    /// <summary>
    /// The template, with the series argument already bound. Set and ToString both delegate to it.
    /// </summary>
    private readonly IJson json;

    /// <summary>
    /// The series factory is held inside the argument's lambda and is not invoked here, so building
    /// the options runs no series code.
    /// </summary>
    public ActivityChartOptions(Func<SeriesFromChartRowDescription> series)
    {
        // The series array pairs the supplied series definition with a tooltip-role entry.
        // isStacked, together with a viewWindow minimum of zero, stacks the bars up from the
        // baseline.
        json = new ParametrizedJson(
            """
                        {
                          width: $width,
                          height: 400,
                          legend: {
                            position: "top",
                            alignment: "center",
                            maxLines: 3
                          },
                          bar: {
                            groupWidth: 20
                          },
                          annotations: {
                            alwaysOutside: true,
                            highContrast: true,
                            textStyle: {
                              fontName: "Arial",
                              fontSize: 15,
                              bold: true,
                              italic: false,
                              color: "#5C5C5C",
                              auraColor: "none",
                              opacity: 0.8
                            }
                          },
                          hAxis: {
                            textStyle: {
                              color: "#868686",
                              italic: false,
                              fontName: "Arial",
                              fontSize: 13
                            },
                            slantedText: true,
                            slantedTextAngle: 90,
                            minTextSpacing: 0
                          },
                          vAxis: {
                            textStyle: {
                              color: "#868686",
                              italic: false,
                              fontName: "Arial",
                              fontSize: 13
                            },
                            gridlines: {
                              color: "transparent"
                            },
                            baselineColor: "#868686",
                            viewWindow: {
                              min: 0
                            }
                          },
                          isStacked: true,
                          chartArea: {
                            width: "85%",
                            height: "60%"
                          },
                          tooltip: {
                            isHtml: true,
                            trigger: "both"
                          },
                          series: [
                            $series,
                            { role: "tooltip" }
                          ]
                        }
                     """)
            .Set(new DynamicNamedArgument("series", () => series().Definition()));
    }

    /// <summary>
    /// Returns whatever the inner template's Set returns, not this wrapper, so chained calls
    /// continue on the inner JSON.
    /// </summary>
    public IJson Set(params INamedArgument[] arguments) => json.Set(arguments);

    /// <summary>
    /// Renders through the inner template, so the text reflects every argument set on it so far.
    /// </summary>
    public override string ToString() => json.ToString();
}
