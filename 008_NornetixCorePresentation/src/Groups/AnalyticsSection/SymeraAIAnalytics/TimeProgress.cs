/*
 * Holds spent and total time as display strings. The parameterless constructor leaves both empty,
 * and the other formats both with HoursMinutesSecondsFormattedString, so 90 minutes gives "1h 30m
 * 0s".
 */
namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.SymeraAIAnalytics
{
    public class TimeProgress
    {
        public TimeProgress()
        {
            SpentTime = string.Empty;
            TotalTime = string.Empty;
        }

        public TimeProgress(TimeSpan spent, TimeSpan total)
        {
            SpentTime = new HoursMinutesSecondsFormattedString(spent).ToString();
            TotalTime = new HoursMinutesSecondsFormattedString(total).ToString();
        }

        public string SpentTime { get; set; }

        public string TotalTime { get; set; }
    }
}
