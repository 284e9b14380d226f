using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Infrastructure.ApplicationInfo;

namespace Nornetix.UI.Droid.Services
{
    /// <summary>
    /// The app's info as the Android app gives it: the platform is Android (the podcast plays it
    /// reports name it); device type, version and build stay unknown on this host.
    /// </summary>
    public class AndroidAppInfoService : IAppInfoService
    {
        public AppInfo GetInfo() => new AppInfo(null, null, null, Platforms.Android);
    }
}
