/*
 * A size in density-independent points that converts to pixels through SizeConverter.DpToPx, plus
 * extensions that create it from an int, a nullable int or a float.
 */
namespace Nornetix.UI.Droid.Helpers
{
    public struct DevicePoint
    {
        public DevicePoint(float dp)
        {
            this.dp = dp;
        }

        public DevicePoint Minus(DevicePoint another)
        {
            return new DevicePoint(this.dp - another.dp);
        }

        public int Px => SizeConverter.DpToPx(this.dp);
        public float Value => this.dp;

        private readonly float dp;
    }

    public static class DevicePointExtensions
    {
        public static DevicePoint Dp(this int dp)
        {
            return new DevicePoint(dp);
        }
        public static DevicePoint Dp(this int? dp)
        {
            // A null int becomes 0 dp.
            return new DevicePoint(dp ?? 0);
        }

        public static DevicePoint Dp(this float dp)
        {
            return new DevicePoint(dp);
        }
    }
}
