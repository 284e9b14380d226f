/*
 * Formats a time of day in 12-hour form with a dot and lowercase am/pm, for example 14:05 gives
 * "2.05pm".
 */
using System.Globalization;

namespace Nornetix.Core.Presentation.Events;

public class TimeFormatter12Hours : ITimeFormatter
{
    private readonly DateTimeFormatInfo formatInfo = new DateTimeFormatInfo
    {
        AMDesignator = "am",
        PMDesignator = "pm"
    };
    
    public string Format(TimeSpan time)
    {
        var dt = DateTime.Today.Add(time);
        return dt.ToString("h.mmtt", formatInfo);
    }
}
