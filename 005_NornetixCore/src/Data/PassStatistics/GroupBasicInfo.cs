/*
 * Holds a group's display name and logo, both starting as empty strings rather than null.
 */
namespace Nornetix.Core.Data.PassStatistics;

public record GroupBasicInfo
{
    public string GroupName { get; set; } = string.Empty;
    public string GroupLogo { get; set; } = string.Empty;
}
