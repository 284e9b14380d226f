/*
 * Gives a color string for a nullable integer progress value.
 */
namespace Nornetix.Core.Presentation.Mastery
{
    public interface IProgressColors
    {
        string GetProgressColor(int? progress);
    }
}
