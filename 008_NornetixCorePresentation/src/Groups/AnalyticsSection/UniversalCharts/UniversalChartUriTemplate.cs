using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// The page a chart is drawn in: it loads the Google Charts package of the SDK and holds the
/// 'chart-holder' element the chart scripts draw into.
/// </summary>
public class UniversalChartUriTemplate : IUri
{
    private readonly string name;
    private readonly IGoogleChartViewModel.ChartSdk sdk;

    public UniversalChartUriTemplate(string name, IGoogleChartViewModel.ChartSdk sdk)
    {
        this.name = name;
        this.sdk = sdk;
    }

    public Uri Resolve()
    {
        var package = sdk == IGoogleChartViewModel.ChartSdk.Bars ? "bar" : "corechart";
        return new Uri($"{AppConfig.BaseUrl.TrimEnd('/')}/charts/{name}?package={package}");
    }
}
