/*
 * Logo sizes with Undefined at -1, so the default value 0 means Large rather than undefined.
 */
namespace Nornetix.Core.Data.Analytics;

public enum TargetLogoSizeEnum
{
    Undefined = -1,
    Large = 0,
    Medium = 1,
    Small = 2,
}
