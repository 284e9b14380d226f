// Stand-in of Android for this project: android.os.Build, the device's make and Android version
// (Android 14, API 34).
namespace Android.OS
{
    public static class Build
    {
        public static string Manufacturer => "Stand-in";

        public static string Model => "Stand-in device";

        public static string Brand => "stand-in";

        public static string Device => "stand-in";

        public static string Product => "stand-in";

        public static class VERSION
        {
            /// <summary>
            /// Fixed at API 34 here, so version checks always take one branch; Android gives the
            /// device's own level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake;

            public static string Release => "14";

            public static int Sdk => (int)SdkInt;
        }
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        SV2 = 32,
        Tiramisu = 33,
        UpsideDownCake = 34,
    }
}
