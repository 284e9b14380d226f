/*
 * Maps the "ios" and "android" strings to Platform values with an exact, case-sensitive match; any
 * other value, including null, throws an application exception.
 */
using Nornetix.Core.Data.Podcasts;

namespace Nornetix.Core.BusinessLogic;

/// <summary>
/// String representation for platform.
/// </summary>
public static class Platforms
{
    public const string IOS = "ios";
    public const string Android = "android";

    public static Platform ToPlatform(this string platform)
    {
        if (platform == IOS) return Platform.iOS;

        if (platform == Android) return Platform.Android;

        throw new Nornetix.Core.Infrastructure.Exceptions.ApplicationException($"Platform {platform} is not defined.");
    }
}
