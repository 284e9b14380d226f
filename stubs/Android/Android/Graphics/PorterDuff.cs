// Stand-in of Android for this project: android.graphics.PorterDuff's blending modes.
namespace Android.Graphics
{
    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            Mode(string name) => Name = name;

            public string Name { get; }

            /// <summary>
            /// Only eight of Android's modes are defined here; Xor, Add, Overlay and the rest have
            /// no counterpart.
            /// </summary>
            public static Mode Clear { get; } = new Mode("CLEAR");
            public static Mode Src { get; } = new Mode("SRC");
            public static Mode SrcIn { get; } = new Mode("SRC_IN");
            public static Mode SrcOver { get; } = new Mode("SRC_OVER");
            public static Mode SrcAtop { get; } = new Mode("SRC_ATOP");
            public static Mode DstIn { get; } = new Mode("DST_IN");
            public static Mode Multiply { get; } = new Mode("MULTIPLY");
            public static Mode Screen { get; } = new Mode("SCREEN");

            public override string ToString() => Name;
        }
    }
}
