/*
 * Gives foreground and background color strings, separately, for a nullable level value.
 */
namespace Nornetix.Core.Presentation.Mastery
{
    public interface IAchievedLevelColors
    {
        string GetForegroundColor(float? value);
        string GetBackgroundColor(float? value);
    }
}
