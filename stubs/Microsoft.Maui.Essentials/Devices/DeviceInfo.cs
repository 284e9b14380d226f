// Stand-in of Microsoft.Maui.Essentials for this project, written from its callers: the host
// plays the app's phone.
namespace Microsoft.Maui.Devices;

public static class DeviceInfo
{
    public static DeviceIdiom Idiom => DeviceIdiom.Phone;
}
