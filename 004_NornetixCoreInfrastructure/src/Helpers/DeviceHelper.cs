/*
 * Reports whether MAUI's DeviceInfo identifies the device as a tablet.
 */
using Microsoft.Maui.Devices;

namespace Nornetix.Core.Infrastructure.Helpers
{
    public static class DeviceHelper
    {
        public static bool CurrentDeviceIsTablet =>
            DeviceInfo.Idiom.Equals(DeviceIdiom.Tablet);
    }
}
