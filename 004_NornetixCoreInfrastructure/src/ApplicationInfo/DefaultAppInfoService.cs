/*
 * Fallback info service that returns an AppInfo with all four fields null.
 */
namespace Nornetix.Core.Infrastructure.ApplicationInfo
{
    public class DefaultAppInfoService : IAppInfoService
    {
        public AppInfo GetInfo()
        {
            return new AppInfo(null, null, null, null);
        }
    }
}
