/*
 * Looks up a display color for a subspecialty id in the current session's site color map. The map
 * is keyed by the id written as a string, so 12 is looked up as "12". A failure logs a warning and
 * returns null instead of throwing: the session or map may not be loaded yet, the key may be
 * missing, or the code may not convert. Callers must therefore handle null.
 */
using System;
using Nornetix.CrossCutting.Colors;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.SubspecialtyColorsModels
{
    public class SubspecialtyColors : ISubspecialtyColors
    {
        public Color? TryGetBy(int subspecialtyId)
        {
            // The null-conditional chain lets the later lines dereference Session, Site and Colors
            // directly.
            if (App.Session?.Site?.Colors?.SpecialtiesColors is null)
            {
                logger.Warning("SubspecialtyColors are not ready yet.");
                return null;
            }

            if (App.Session.Site.Colors.SpecialtiesColors.TryGetValue(subspecialtyId.ToString(),
                    out var colorCode))
            {
                // Any exception thrown by ToColor is swallowed here, so a malformed code has the
                // same result as a missing one.
                try
                {
                    return colorCode.ToColor();
                }
                catch (Exception)
                {
                    logger.Warning($"Found {colorCode} for {subspecialtyId}, but cannot convert to Color.");
                    return null;
                }
            }

            // Logging the map's size separates an empty map from a missing key.
            logger.Warning($"Color for {subspecialtyId} is not found. " +
                           $"Total colors are {App.Session.Site.Colors.SpecialtiesColors.Count}.");
            return null;
        }

        /// <summary>
        /// The logger is resolved from the object factory when the instance is built, not at lookup
        /// time.
        /// </summary>
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    }
}
