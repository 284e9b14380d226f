/*
 * Reads a string for a culture from the generated Resources class's ResourceManager, which applies
 * culture fallback and returns null when nothing matches.
 */
using System.Globalization;
using Nornetix.Core.Infrastructure.Resources.Localization;

namespace Nornetix.Core.Infrastructure.Localization
{
    internal class ResourceResolver
    {
        public static string GetString(string stringId, CultureInfo locale)
        {
            return Resources.Localization.Resources.ResourceManager.GetString(stringId, locale);
        }
    }
}
