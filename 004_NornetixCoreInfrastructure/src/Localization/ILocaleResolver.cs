/*
 * Supplies the culture that Localizer uses to look up resource strings.
 */
using System.Globalization;

namespace Nornetix.Core.Infrastructure.Localization
{
    public interface ILocaleResolver
    {
        CultureInfo GetCurrentLocale();
    }
}
