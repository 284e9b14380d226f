/*
 * Holds one device registration: token, sandbox flag, platform and app version.
 */
namespace Nornetix.Core.Data;

public class DeviceRegistration
{
    public string DeviceToken { get; set; }

    public bool Sandbox { get; set; }

    public string Platform { get; set; }

    public string AppVersion { get; set; }
}
