// Stand-in of Xam.Plugins.Settings for this project, written from its callers: the one shared
// settings instance.
using Plugin.Settings.Abstractions;

namespace Plugin.Settings;

public static class CrossSettings
{
    public static ISettings Current { get; } = new Settings();

    private sealed class Settings : ISettings
    {
    }
}
