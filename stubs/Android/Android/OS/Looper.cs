// Stand-in of Android for this project: android.os.Looper and Handler. The stand-in has one UI
// thread, the caller's: a posted message runs at once.
namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        Looper()
        {
        }

        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => MainLooper;

        public Java.Lang.Thread Thread => Java.Lang.Thread.CurrentThread();

        public bool IsCurrentThread => true;

        public static void Prepare()
        {
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        public Handler(Looper looper) => Looper = looper;

        public Looper Looper { get; } = Looper.MainLooper;

        public bool Post(Action action)
        {
            action();
            return true;
        }

        public bool Post(Java.Lang.IRunnable r)
        {
            r.Run();
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis) => Post(action);

        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => Post(r);

        public void RemoveCallbacks(Java.Lang.IRunnable r)
        {
        }

        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
        }
    }
}
