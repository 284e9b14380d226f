/*
 * Carries no data, so only its type distinguishes this message.
 */
namespace Nornetix.Core.Presentation.Settings
{
    public class SettingsChangedMessage
    {
    }
}
