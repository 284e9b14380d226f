/*
 * Returns the single culture fixed at construction. Assigned to Localizer.LocaleResolver, it makes
 * every lookup use that culture until it is replaced.
 */
using System.Globalization;

namespace Nornetix.Core.Infrastructure.Localization
{
    public class LocaleResolver : ILocaleResolver
    {
        private readonly CultureInfo _cultureInfo;

        public LocaleResolver(CultureInfo cultureInfo)
        {
            _cultureInfo = cultureInfo;
        }


        public CultureInfo GetCurrentLocale()
        {
            return _cultureInfo;
        }
    }
}
