using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

public static class ChartExtensions
{
    /// <summary>
    /// Fills one placeholder of a chart template.
    /// </summary>
    public static IJson Set(this IJson json, string name, object value)
    {
        return json.Set(new NamedArgument(name, value));
    }
}
