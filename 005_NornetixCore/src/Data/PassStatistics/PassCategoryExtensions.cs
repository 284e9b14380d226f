/*
 * Formats a pass category by returning its own ToString result unchanged.
 */
namespace Nornetix.Core.Data.PassStatistics;

public static class PassCategoryExtensions
{
    public static string ToFormattedString(this PassCategory category)
    {
        return category.ToString();
    }
}
