// Stand-in of Microsoft.Maui.Essentials for this project, written from its callers: work for the
// main thread goes to the caller's SynchronizationContext (the host's UI loop) when it has one;
// without one there is no other UI thread, so the caller's thread stands in and runs it at once.
namespace Microsoft.Maui.ApplicationModel;

public static class MainThread
{
    public static void BeginInvokeOnMainThread(Action action)
    {
        var context = SynchronizationContext.Current;
        if (context != null)
            context.Post(_ => action(), null);
        else
            action();
    }
}
