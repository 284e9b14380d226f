/*
 * Holds the device type, version, build and platform strings given to the constructor. The private
 * setters keep them unchanged afterwards, and any of them may be null.
 */
namespace Nornetix.Core.Infrastructure.ApplicationInfo
{
    public class AppInfo
    {
        public AppInfo(string deviceType, string version, string build, string platform)
        {
            DeviceType = deviceType;
            Version = version;
            Build = build;
            Platform = platform;
        }

        public string DeviceType { get; private set; }

        public string Version { get; private set; }

        public string Build { get; private set; }

        public string Platform { get; private set; }
    }
}
