/*
 * Carries five named colour strings from extra dark to extra light, plus a map of specialty
 * colours.
 */
using System.Collections.Generic;

// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts
{
    public class ColorSet
    {
        public string ExtraDark { get; set; }

        public string Dark { get; set; }

        public string Medium { get; set; }

        public string Light { get; set; }

        public string ExtraLight { get; set; }

        /// <summary>
        /// Get-only and created with each instance, so the map starts empty and callers add entries
        /// to it.
        /// </summary>
        public IDictionary<string, string> SpecialtiesColors { get; } = new Dictionary<string, string>();
    }
}
