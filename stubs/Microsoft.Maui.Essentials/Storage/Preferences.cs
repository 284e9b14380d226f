// Stand-in of Microsoft.Maui.Essentials for this project, written from its callers: Preferences
// kept in a JSON file, preferences.json, in the folder NORNETIX_DATA_DIR names (else
// LocalApplicationData/Nornetix).
using System.Text.Json.Nodes;

namespace Microsoft.Maui.Storage;

/// <summary>
/// Only string, int and bool values are kept, and the file is read once and then rewritten whole on
/// each Set; MAUI's Preferences also takes other types and has Remove, Clear, ContainsKey and
/// shared names.
/// </summary>
public static class Preferences
{
    private static readonly object Sync = new();
    private static JsonObject values;

    internal static string Folder =>
        Environment.GetEnvironmentVariable("NORNETIX_DATA_DIR") is { Length: > 0 } folder
            ? folder
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Nornetix");

    private static string FilePath => Path.Combine(Folder, "preferences.json");

    public static string Get(string key, string defaultValue) => Read(key, defaultValue);

    public static int Get(string key, int defaultValue) => Read(key, defaultValue);

    public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);

    public static void Set(string key, string value) => Write(key, JsonValue.Create(value));

    public static void Set(string key, int value) => Write(key, JsonValue.Create(value));

    public static void Set(string key, bool value) => Write(key, JsonValue.Create(value));

    private static T Read<T>(string key, T defaultValue)
    {
        lock (Sync)
        {
            // A key holding another type reads as missing.
            return Values()[key] is JsonValue value && value.TryGetValue(out T result) ? result : defaultValue;
        }
    }

    private static void Write(string key, JsonNode value)
    {
        lock (Sync)
        {
            var all = Values();
            if (value == null)
                all.Remove(key);
            else
                all[key] = value;
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, all.ToJsonString());
        }
    }

    private static JsonObject Values()
    {
        return values ??= File.Exists(FilePath)
            ? JsonNode.Parse(File.ReadAllText(FilePath))!.AsObject()
            : new JsonObject();
    }
}
