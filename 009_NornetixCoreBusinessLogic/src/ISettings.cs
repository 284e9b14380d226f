namespace Nornetix.Core.BusinessLogic;

/// <summary>
/// Represents a settings.
/// </summary>
public interface ISettings
{
    /// <summary>
    /// Gets the value of the setting.
    /// </summary>
    /// <param name="name">The name of the setting.</param>
    /// <param name="defaultValue">Value returned if setting doesn't exist.</param>
    /// <returns>A value of the setting.</returns>
    int Get(string name, int defaultValue);

    /// <summary>
    /// Sets the value for the setting.
    /// </summary>
    /// <param name="name">Setting name.</param>
    /// <param name="value">Setting value.</param>
    void Set(string name, int value);

    /// <summary>
    /// Gets the value of the setting.
    /// </summary>
    /// <param name="name">The name of the setting.</param>
    /// <param name="defaultValue">Value returned if setting doesn't exist.</param>
    /// <returns>A value of the setting.</returns>
    string Get(string name, string defaultValue);

    /// <summary>
    /// Sets the value for the setting.
    /// </summary>
    /// <param name="name">Setting name.</param>
    /// <param name="value">Setting value.</param>
    void Set(string name, string value);

    /// <summary>
    /// Gets the value of the setting.
    /// </summary>
    /// <param name="name">The name of the setting.</param>
    /// <param name="defaultValue">Value returned if setting doesn't exist.</param>
    /// <returns>A value of the setting.</returns>
    bool Get(string name, bool defaultValue);

    /// <summary>
    /// Sets the value for the setting.
    /// </summary>
    /// <param name="name">Setting name.</param>
    /// <param name="value">Setting value.</param>
    void Set(string name, bool value);
}
