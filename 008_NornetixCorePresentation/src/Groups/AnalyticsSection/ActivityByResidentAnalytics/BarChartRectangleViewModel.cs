/*
 * Builds Google Charts bar charts for per-resident activity data in one of three styles.
 * BarChartViewModel owns a chart view model and a manually fed data source. Its Set method
 * reshapes the rows for the Material style, estimates the pixel height, picks a legend, and then
 * assigns the matching draw script and options before pushing the rows. The two script classes
 * emit JavaScript that builds a DataTable from a description, adds the serialized rows and draws
 * either a Material Bar chart or a classic ColumnChart. The two options classes fill
 * $-placeholders in JSON templates. EstimatedHeight turns row and series counts into a plot height
 * with a 200-pixel floor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts.BarChartHeightAdjusting;
using Nornetix.CrossCutting.Extensions;
using Newtonsoft.Json;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;

public class BarChartViewModel
{
    /// <summary>
    /// Material uses the Bars SDK, reshaped data and 20 px per row. Both Origin styles use the core
    /// ColumnChart with 40 px per row and a 30 px bottom band. Only OriginWithLegend draws a real
    /// legend.
    /// </summary>
    public enum Style
    {
        Origin,
        OriginWithLegend,
        Material
    }

    /// <summary>
    /// Starts at 200, the same as EstimatedHeight.MinChartAreaHeight; each Set call pushes the
    /// newly computed height.
    /// </summary>
    public BehaviorSubject<int> Height { get; } = new BehaviorSubject<int>(200);
    private readonly Style style;
    private readonly ManualGoogleChartData chartData;
    private readonly UniversalGoogleChartViewModel chart;

    public BarChartViewModel(Style style, System.Reactive.Disposables.CompositeDisposable subscriptions)
    {
        this.style = style;
        // As(out chartData) keeps the data instance the chart reads from, so Set can feed rows
        // into it later. The endpoint SDK follows the style so the loaded library matches the
        // script chosen in Set.
        chart = new UniversalGoogleChartViewModel(new ManualGoogleChartData().As(out chartData), subscriptions)
        {
            Endpoint = new UniversalChartUriTemplate(
                "pass_analytics",
                style == Style.Material
                    ? IGoogleChartViewModel.ChartSdk.Bars
                    : IGoogleChartViewModel.ChartSdk.Core)
        };
    }
    
    public IGoogleChartViewModel Chart => chart;

    public void Set(List<ChartRowDescriptionData> description, List<ArrayList> data)
    {
        // Only Material replaces both the description and the rows with the output of
        // DataForAdjustedHeight, called with 200 and 20.
        if (style == Style.Material)
        {
            (description, data) = DataForAdjustedHeight
                .For(description, data, 200, 20)!.Value;
        }

        // Passing true for isStacked gives one bar per data row. Example: Material with 15 rows
        // gives 15×20 = 300, which is above 200, so the height is 340. Origin with 4 rows gives
        // 4×40 = 160, so the floor of 200 applies.
        var totalHeight = new EstimatedHeight(description, data, style == Style.Material ? 20 : 40, true).TotalHeight;

        var legend = style == Style.OriginWithLegend
            ? (ILegend)new Legend(description)
            : new NoLegend();

        var additionalChartBottomArea = style == Style.Material ? 0 : 30;
        
        // Example: OriginWithLegend with a total of 200 and a legend height of L publishes 230 +
        // L. Material adds no bottom band.
        Height.OnNext(totalHeight + legend.LegendAreaHeight + additionalChartBottomArea);

        var chartDataDescription = new ActivityByResidentReportChartData(description.ToArray());
        chart.Script = style == Style.Material
            ? new DrawMaterialActivityChartScript(chartDataDescription.DataDescription)
            : new DrawActivityChartScript(chartDataDescription.DataDescription);
        // Material receives totalHeight as the whole chart height. ActivityChartOptions receives
        // it as the plot height and adds the legend and bottom band itself.
        chart.Options = style == Style.Material
            ? new MaterialActivityChartOptions(chartDataDescription.Colors, legend,
                new SeriesFromChartRowDescriptionData(description), totalHeight)
            : new ActivityChartOptions(chartDataDescription.Colors, legend, new SeriesFromChartRowDescriptionData(description),
                totalHeight, additionalChartBottomArea);
        // Rows are pushed only after height, script and options have all been replaced for this
        // data set.
        chartData.Set(data);
    }
}

public class DrawMaterialActivityChartScript : IChartScript
{
    private readonly DataTable dataDescription;

    public DrawMaterialActivityChartScript(DataTable dataDescription)
    {
        this.dataDescription = dataDescription;
    }

    /// <summary>
    /// Doubled braces are literal JavaScript braces in the interpolated string. The rows are
    /// serialized to a JSON array literal, and the options are inserted as text. Material charts
    /// need google.charts.Bar.convertOptions to turn classic-style options into Material ones.
    /// </summary>
    public string Resolve(object data, IJson options)
    {
        return
            $@"
                    function drawChartWithOptions(chartData, options) {{
                        {dataDescription.Definition("dataTable")}

                        dataTable.addRows(chartData);

                        var view = new google.visualization.DataView(dataTable);

                        var chart = new google.charts.Bar(document.getElementById('chart-holder'));

                        chart.draw(view, google.charts.Bar.convertOptions(options));
                    }}

                    google.charts.setOnLoadCallback(function () {{
                        drawChartWithOptions({
                    JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented)
                }, {
                    options
                });
                    }});
                    ";
    }
}

public class MaterialActivityChartOptions : Json
{
    /// <summary>
    /// Null colors are removed before serializing, so the colors array can be shorter than the
    /// series list. legend_height is used as the chartArea top, so the plot begins below the legend
    /// area.
    /// </summary>
    public MaterialActivityChartOptions(string[] colors, ILegend legend, ISeries series, int estimatedHeight)
        : base(new Json(
                /*lang=json*/
                @"
            {
                width: $width,
                height: $height,
                $legend
                bars: 'horizontal',
                hAxis: {
                    textStyle: {
                        color: 'black',
                        opacity: 0.6,
                        italic: false,
                        fontName: 'Arial',
                        fontSize: 14
                    },
                    gridlines: {
                        color: '#E3E3E6'
                    },
                    baselineColor: '#E3E3E6'
                },
                vAxis: {
                    textStyle: {
                        color: 'black',
                        opacity: 1.0,
                        italic: false,
                        fontName: 'Arial',
                        fontSize: 14
                    },
                    gridlines: {
                        color: '#999'
                    },
                },
                chartArea: {
                    top: '$legend_height',
                    left: '25%',
                    height: '100%'
                },
                isStacked: true,
                colors: $colors,
                series: [
                    $series
                ],
                bar: { groupWidth: '90%' }
            }
            ")
            .Set("height", estimatedHeight)
            .Set("series", series.Definition())
            .Set("legend_height", legend.LegendAreaHeight)
            .Set("legend", legend.Description())
            .Set("colors", JsonConvert.SerializeObject(colors.Where(x => x != null).ToArray())))
    {
    }
}

public class ActivityChartOptions : Json
{
    /// <summary>
    /// The total height is dataHeight + legend + bottomHeight, while the chart area gets exactly
    /// dataHeight. This leaves bottomHeight pixels under the plot. With orientation 'vertical', the
    /// ColumnChart draws its bars horizontally.
    /// </summary>
    public ActivityChartOptions(string[] colors, ILegend legend, ISeries series, int dataHeight, int bottomHeight) : base(new Json(
            /*lang=json*/
            @"
            {
                width: $width,
                height: $height,
                orientation: 'vertical',
                $legend
                bar: {
                    groupWidth: 14
                },
                annotations: {
                    alwaysOutside: true,
                    highContrast: true,
                    textStyle: {
                        fontName: 'Arial',
                        fontSize: 15,
                        bold: true,
                        italic: false,
                        color: '#5C5C5C',
                        auraColor: 'none',
                        opacity: 0.8
                    }
                },
                hAxis: {
                    textStyle: {
                        color: 'black',
                        opacity: 0.6,
                        italic: false,
                        fontName: 'Arial',
                        fontSize: 14
                    },
                    gridlines: {
                        color: '#E3E3E6'
                    },
                    baselineColor: '#E3E3E6',
                    viewWindow: {
                        min: 0
                    },
                    minValue: 0
                },
                vAxis: {
                    textStyle: {
                        color: 'black',
                        opacity: 1.0,
                        italic: false,
                        fontName: 'Arial',
                        fontSize: 14
                    },
                    gridlines: {
                        color: 'transparent'
                    },
                    baselineColor: 'black',
                    viewWindow: {
                        min: 0
                    },
                    format: '0'
                },
                chartArea: {
                    top: '$legend_height',
                    left: '25%',
                    height: '$chart_area_height'
                },
                isStacked: true,

                colors: $colors,

                series: [
                    $series
                ],

                tooltip: {
                    isHtml: true,
                    trigger: 'both'
                }
            }
            ")
        .Set("height", dataHeight + legend.LegendAreaHeight + bottomHeight)
        .Set("chart_area_height", dataHeight)
        .Set("series", series.Definition())
        .Set("legend_height", legend.LegendAreaHeight)
        .Set("legend", legend.Description())
        .Set("colors", JsonConvert.SerializeObject(colors.Where(x => x != null).ToArray())))
    {
    }
}

public class DrawActivityChartScript : IChartScript
{
    private readonly DataTable dataDescription;

    public DrawActivityChartScript(DataTable dataDescription)
    {
        this.dataDescription = dataDescription;
    }

    /// <summary>
    /// Same flow as the Material script, except that it draws a classic ColumnChart and passes the
    /// options without conversion.
    /// </summary>
    public string Resolve(object data, IJson options)
    {
        return
            $@"
                    function drawChartWithOptions(chartData, options) {{
                        {dataDescription.Definition("dataTable")}

                        dataTable.addRows(chartData);

                        var view = new google.visualization.DataView(dataTable);

                        var chart = new google.visualization.ColumnChart(document.getElementById('chart-holder'));

                        chart.draw(view, options);
                    }}

                    google.charts.setOnLoadCallback(function () {{
                        drawChartWithOptions({
                    JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented)
                }, {
                    options
                });
                    }});
                    ";
    }
}

/// <summary>
/// Computes a chart height from the data size and one fixed height per bar, with MinChartAreaHeight
/// as the lower limit.
/// </summary>
public class EstimatedHeight
{
    public const int MinChartAreaHeight = 200;

    public EstimatedHeight(List<ChartRowDescriptionData> description, List<ArrayList> data, int desiredColumnHeight, bool isStacked)
    {
        
        TotalHeight = MinChartAreaHeight;
        // Empty data gives the 200-pixel minimum.
        if (data.Any())
        {
            var columnCount = data.Count;
            // Stacked charts count one bar per data row. Otherwise every description column whose
            // type is not "tooltip" or "string" counts as a series. Example: [string, number,
            // number, tooltip] with 3 rows at 40 px gives 3×2×40 = 240.
            var rowCount =
                isStacked
                    ? 1
                    : description.Count(x =>
                    {
                        return x.Type switch
                        {
                            "tooltip" => false,
                            "string" => false,
                            _ => true
                        };
                    });
            var chartAreaHeight = columnCount * rowCount * desiredColumnHeight;
            // The extra 40 is added only above the floor. Exactly 200 stays 200, while 240 becomes
            // 280.
            if (chartAreaHeight > MinChartAreaHeight)
            {
                TotalHeight = chartAreaHeight + 40;
            }
            else
            {
                TotalHeight = MinChartAreaHeight;
            }
        }
        else
        {
            TotalHeight = MinChartAreaHeight;
        }
    }

    public int TotalHeight { get; }
}
