namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics
{
    /// <summary>
    /// Period the daily activity report groups its data by.
    /// </summary>
    public enum DailyActivityTimeRange
    {
        Daily,
        Weekly,
        Monthly,
        Quarterly,
        Yearly
    }
}
