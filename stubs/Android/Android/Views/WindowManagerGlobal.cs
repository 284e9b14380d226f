// Stand-in of Android for this project: android.view.WindowManagerGlobal, the windows shown over the
// activities (dialogs and pop-up windows), oldest first, as the window manager keeps them; the host
// reads them to show and touch what is on top.
namespace Android.Views
{
    public sealed class WindowManagerGlobal
    {
        public static WindowManagerGlobal Instance { get; } = new WindowManagerGlobal();

        readonly List<Java.Lang.Object> windows = new();

        public IReadOnlyList<Java.Lang.Object> Windows
        {
            get
            {
                lock (windows)
                    return windows.ToList();
            }
        }

        internal void Add(Java.Lang.Object window)
        {
            lock (windows)
                windows.Add(window);
        }

        internal void Remove(Java.Lang.Object window)
        {
            lock (windows)
                windows.Remove(window);
        }
    }
}
