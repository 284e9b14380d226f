// Stand-in of Android for this project: android.util.Log, the system log; lines go to the trace.
namespace Android.Util
{
    public static class Log
    {
        static int Write(string level, string tag, string msg)
        {
            System.Diagnostics.Trace.WriteLine($"{level}/{tag}: {msg}");
            return 0;
        }

        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Warn(string tag, string msg) => Write("W", tag, msg);
    }
}
