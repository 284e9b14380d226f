/*
 * Looks up localized strings through ResourceResolver, using the culture from a process-wide
 * ILocaleResolver. That resolver must be assigned through the write-only LocaleResolver property
 * before any call, or each method throws InvalidOperationException. A missing string comes back as
 * its id prefixed with [N/T] rather than null.
 */
using System;

namespace Nornetix.Core.Infrastructure.Localization
{
    public static class Localizer
    {
        private static ILocaleResolver _localeResolver;

        public static ILocaleResolver LocaleResolver
        {
            set => _localeResolver = value;
        }

        public static string Localize(this string stringId)
        {
            if (_localeResolver == null)
                throw new InvalidOperationException("LocaleResolver should be set");

            var culture = _localeResolver.GetCurrentLocale();
            var value = ResourceResolver.GetString(stringId, culture);

            return value ?? $"[N/T]{stringId}";
        }

        [Obsolete]
        public static string LocalizeCountable(this string stringId, int count)
        {
            if (_localeResolver == null)
                throw new InvalidOperationException("LocaleResolver should be set");

            var culture = _localeResolver.GetCurrentLocale();

            // For zero and one, the _No and _One resources are tried first, then the base string.
            // Larger counts go straight to the base string, and the count never appears in the
            // result.
            if (count == 0)
            {
                return ResourceResolver.GetString(stringId + "_No", culture) 
                    ?? ResourceResolver.GetString(stringId, culture) 
                    ?? $"[N/T]{stringId}";
            }

            if (count == 1)
            {
                var terms = ResourceResolver.GetString(stringId + "_One", culture) 
                    ?? ResourceResolver.GetString(stringId, culture) 
                    ?? $"[N/T]{stringId}";

                return terms;
            }

            return ResourceResolver.GetString(stringId, culture) ?? $"[N/T]{stringId}";
        }

        public static string LocalizeNumeric(this string stringId, int count)
        {
            if (_localeResolver == null)
                throw new InvalidOperationException("LocaleResolver should be set");

            var culture = _localeResolver.GetCurrentLocale();
            string terms = null;

            if (count == 0)
                terms = ResourceResolver.GetString(stringId + "_No", culture);
            else if (count == 1)
                terms = ResourceResolver.GetString(stringId + "_One", culture);

            // A _No or _One hit is returned unformatted. Otherwise the base string is used as a
            // format with the count at {0}, so "{0} questions" with 5 gives "5 questions".
            return terms ?? (ResourceResolver.GetString(stringId, culture) is string format
                ? string.Format(format, count)
                : $"[N/T]{stringId}");
        }
    }
}
