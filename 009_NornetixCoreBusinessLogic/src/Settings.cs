/*
 * Exposes MAUI Preferences through ISettings, returning the given default when a key has not been
 * set. The shared Instance is what Session passes into SiteSettings.
 */
using Microsoft.Maui.Storage;

namespace Nornetix.Core.BusinessLogic
{
    public class Settings : ISettings
    {
        /// <summary>
        /// A single shared instance, so every caller reads and writes the same preference store.
        /// </summary>
        public static Settings Instance { get; } = new Settings();

        public int Get(string name, int defaultValue)
        {
            return Preferences.Get(name, defaultValue);
        }

        public string Get(string name, string defaultValue)
        {
            return Preferences.Get(name, defaultValue);
        }

        public bool Get(string name, bool defaultValue)
        {
            return Preferences.Get(name, defaultValue);
        }

        public void Set(string name, int value)
        {
            Preferences.Set(name, value);
        }

        public void Set(string name, string value)
        {
            Preferences.Set(name, value);
        }

        public void Set(string name, bool value)
        {
            Preferences.Set(name, value);
        }
    }
}
