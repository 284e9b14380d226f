/*
 * Formats note dates with the current culture's short date-and-time pattern "g"; the local variant
 * first calls ToLocalTime, which treats values of Unspecified kind as UTC.
 */
namespace Nornetix.Core.Presentation.Notes;

public static class DateTimeExtensions
{
    public static string NoteTimestamp(this DateTime date)
    {
        return date.ToString("g");
    }

    public static string NoteLocalTimestamp(this DateTime date)
    {
        return date.ToLocalTime().NoteTimestamp();
    }
}
