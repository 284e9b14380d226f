// Stand-in of Android for this project: Java.Lang.Runnable, a Runnable running a managed action.
namespace Java.Lang
{
    public sealed class Runnable : Object, IRunnable
    {
        readonly Action handler;

        public Runnable(Action handler) => this.handler = handler;

        public void Run() => handler?.Invoke();
    }
}
