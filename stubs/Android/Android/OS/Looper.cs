// Stand-in of Android for this project: android.os.Looper, MessageQueue and Handler. The main
// looper is one queue of work, run one item at a time in the order posted (a delayed item once it is
// due) on the thread that prepared it and runs Loop, as a phone's main thread; that thread's
// SynchronizationContext posts to the same queue, so the app's awaits come back to it. Until a host
// prepares the main looper (tests that drive the screens themselves), the caller's thread stands in
// for the main thread and posted work runs at once.
namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        System.Threading.Thread thread;

        Looper()
        {
        }

        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => MainLooper;

        public Java.Lang.Thread Thread => Java.Lang.Thread.CurrentThread();

        public bool IsCurrentThread => thread == null || thread == System.Threading.Thread.CurrentThread;

        public MessageQueue Queue { get; } = new MessageQueue();

        // Whether posted work queues (a host runs the loop) or runs at once.
        internal bool Prepared => thread != null;

        public static void Prepare()
        {
        }

        public static void PrepareMainLooper()
        {
            MainLooper.thread = System.Threading.Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(MainLooper));
        }

        // Runs the main queue's work until Quit; what an item throws leaves the loop, as it ends the app
        // on a phone (a host may show it and loop again).
        public static void Loop()
        {
            while (MainLooper.Queue.Next() is { } message)
                message();
        }

        public void Quit() => Queue.Quit();

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperSynchronizationContext(Looper looper) => this.looper = looper;

            public override void Post(SendOrPostCallback d, object state) => looper.Queue.Enqueue(() => d(state), 0, null);

            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }

                using var done = new ManualResetEventSlim();
                looper.Queue.Enqueue(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, 0, null);
                done.Wait();
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public sealed class MessageQueue : Java.Lang.Object
    {
        readonly List<(long When, long Order, Action Run, object Owner, object Callback)> messages = new();
        long order;
        bool quitting;

        static long Now => System.Environment.TickCount64;

        // No item is due now (items delayed to a later time wait).
        public bool IsIdle
        {
            get
            {
                lock (messages)
                    return messages.All(x => x.When > Now);
            }
        }

        internal void Enqueue(Action run, long delayMillis, object owner, object callback = null)
        {
            lock (messages)
            {
                messages.Add((Now + Math.Max(0, delayMillis), order++, run, owner, callback));
                Monitor.PulseAll(messages);
            }
        }

        internal void Remove(Func<object, object, bool> match)
        {
            lock (messages)
                messages.RemoveAll(x => match(x.Owner, x.Callback));
        }

        // The next due item, in time and then posting order; waits for one; null once quit.
        internal Action Next()
        {
            lock (messages)
            {
                while (!quitting)
                {
                    if (messages.Count > 0)
                    {
                        var next = messages.MinBy(x => (x.When, x.Order));
                        var wait = next.When - Now;
                        if (wait <= 0)
                        {
                            messages.Remove(next);
                            return next.Run;
                        }

                        Monitor.Wait(messages, (int)Math.Min(wait, int.MaxValue));
                    }
                    else
                    {
                        Monitor.Wait(messages);
                    }
                }

                return null;
            }
        }

        internal void Quit()
        {
            lock (messages)
            {
                quitting = true;
                Monitor.PulseAll(messages);
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        public Handler(Looper looper) => Looper = looper;

        public Looper Looper { get; } = Looper.MainLooper;

        public bool Post(Action action) => PostDelayed(action, 0);

        public bool Post(Java.Lang.IRunnable r) => PostDelayed(r, 0);

        public bool PostDelayed(Action action, long delayMillis)
        {
            if (!Looper.Prepared)
                action();
            else
                Looper.Queue.Enqueue(action, delayMillis, this, action);
            return true;
        }

        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis)
        {
            if (!Looper.Prepared)
                r.Run();
            else
                Looper.Queue.Enqueue(r.Run, delayMillis, this, r);
            return true;
        }

        public void RemoveCallbacks(Java.Lang.IRunnable r) => Looper.Queue.Remove((owner, callback) => owner == this && callback == r);

        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
            if (token == null)
                Looper.Queue.Remove((owner, _) => owner == this);
        }
    }
}
