/*
 * Formats a number of seconds as whole minutes and two-digit seconds, with no hour part; for
 * example, 3725 becomes "62:05".
 */
namespace Nornetix.Core.Presentation.Media;

public static class MediaDuration
{
    public static string Format(double seconds)
    {
        var time = TimeSpan.FromSeconds(seconds);
        
        return $"{Math.Floor(time.TotalMinutes)}:{time:ss}";
    }
}
