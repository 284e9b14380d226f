namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// The entries of a chart's "series" option, one per value column, joined by commas.
/// </summary>
public interface ISeries
{
    string Definition();
}
