/*
 * Collects the ids of untranslated strings as resource-file data snippets, keeping one entry per
 * id. A single shared instance holds them, and its lock lets several threads report at once.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Infrastructure.Localization
{
    public class NotTranslatedReporter
    {
        public static NotTranslatedReporter Instance { get; } = new NotTranslatedReporter();

        private readonly Dictionary<string, string> reported = new Dictionary<string, string>();

        public void Report(string stringId)
        {
            lock (reported)
            {
                // Reporting an id again overwrites its entry, so duplicate reports still leave one
                // snippet.
                reported[stringId] =
                    $"    <data name=\"{stringId}\" xml:space=\"preserve\">\\n        <value>{stringId}</value>\\n    </data>\\n";
            }
        }

        public void Print()
        {
            lock (reported)
            {
                foreach (var item in reported.Values)
                {
                    // ignored
                }
            }
        }
    }
}
