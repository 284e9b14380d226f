using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

/// <summary>
/// The user-facing names of image and video types.
/// </summary>
public static class MediaTypeExtensions
{
    public static string ToLocalizableString(this ImageType type) => type.ToString().Localize();

    public static string ToLocalizableString(this VideoType type) => type.ToString().Localize();
}
