/*
 * Builds the URL of a square SVG flag image by joining the configured base site URL, a fixed flags
 * folder, the lowercased country code and ".svg".
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Polls.Controls;

public class CountryFlagAsSvgUrlString : IString
{
    private readonly TwoLettersCountryCode countryCode;

    public CountryFlagAsSvgUrlString(TwoLettersCountryCode countryCode)
    {
        this.countryCode = countryCode;
    }

    public override string ToString() =>
        AppConfig.BaseSiteUrl +
        "ux-styles/3party/flag-icon-css/flags/1x1/" +
        this.countryCode.ToString().ToLowerInvariant() +
        ".svg";
}
