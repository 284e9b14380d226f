// Stand-in of Android for this project: java.lang.Thread, standing for the current .NET thread.
namespace Java.Lang
{
    public class Thread : Object
    {
        readonly System.Threading.Thread thread;

        Thread(System.Threading.Thread thread) => this.thread = thread;

        public static Thread CurrentThread() => new Thread(System.Threading.Thread.CurrentThread);

        public long Id => thread.ManagedThreadId;

        public string Name => thread.Name;

        /// <summary>
        /// The int cast cannot carry millis above int.MaxValue, which Java's long sleep accepts.
        /// </summary>
        public static void Sleep(long millis) => System.Threading.Thread.Sleep((int)millis);

        public override bool Equals(object obj) => obj is Thread other && other.thread == thread;

        public override int GetHashCode() => thread.GetHashCode();
    }
}
