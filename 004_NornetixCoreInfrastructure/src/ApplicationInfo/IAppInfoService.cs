/*
 * Supplies the AppInfo describing the running application and device.
 */
namespace Nornetix.Core.Infrastructure.ApplicationInfo
{
    public interface IAppInfoService
    {
        AppInfo GetInfo();
    }
}
