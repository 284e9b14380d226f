// Does Android's part of the app's start on the stand-in, and no more: creates the Application,
// runs its OnCreate, starts the launcher activity through its lifecycle, then prints the screen that
// shows and its texts. Then it plays the device's input: one action a line from standard input
// (`tap TEXT`, `type LABEL: TEXT`, `back`), delivered through the views as a touch, typed text or
// the back key would be; once the app's work has settled it prints what shows. It holds no app logic.
using System.Collections.Concurrent;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid;

// The device gives the app its documents folder (Android's files folder for the app): Documents in
// the folder NORNETIX_DATA_DIR names, where the stand-in keeps the app's preferences.
if (Environment.GetEnvironmentVariable("NORNETIX_DATA_DIR") is { Length: > 0 } dataFolder)
{
    Environment.SetEnvironmentVariable("HOME", dataFolder);
    Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
}

var mainThread = new MainThread();
SynchronizationContext.SetSynchronizationContext(mainThread);
var started = new HashSet<Activity>();
var toasts = 0;
Spinner dropDown = null;

Run(() =>
{
    var app = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
    Instrumentation.Current.CallApplicationOnCreate(app);
    var launcher = typeof(MainApplication).Assembly.GetTypes()
        .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
    Instrumentation.Current.Launch(launcher, new Intent(app, launcher));
});
Settle();
Console.Write(Show());

for (string line; (line = Console.ReadLine()) != null;)
{
    if (string.IsNullOrWhiteSpace(line))
        continue;
    Console.WriteLine($"> {line}");
    Run(() => Act(line.Trim()));
    Settle();
    Console.Write(Show());
}

void Act(string action)
{
    if (action == "back")
        Back();
    else if (action.StartsWith("tap "))
        Tap(action[4..].Trim());
    else if (action.StartsWith("type ") && action.IndexOf(':') is var colon and > 0)
        Type(action[5..colon].Trim(), action[(colon + 1)..].Trim());
    else
        Console.WriteLine("  (actions: tap TEXT, type LABEL: TEXT, back)");
}

// A touch goes to the first shown view that the text names, and from it up to the view that takes
// clicks: its own click handler, else the list's item click for a list's row.
void Tap(string text)
{
    if (dropDown != null)
    {
        var choice = Choices(dropDown).ToList().FindIndex(x => Same(text, x));
        if (choice >= 0)
            dropDown.SetSelection(choice);
        dropDown = null;
        return;
    }

    if (Matches(text, v => true).Any(Touch))
        return;

    foreach (var toolbar in Roots().SelectMany(Shown).OfType<AndroidX.AppCompat.Widget.Toolbar>())
    {
        if (toolbar.NavigationIcon != null && Same(text, "Navigate up"))
        {
            toolbar.PerformNavigationClick();
            return;
        }

        if (Items(toolbar.Menu).FirstOrDefault(x => Same(text, x.TitleFormatted)) is { } item)
        {
            toolbar.PerformMenuItemClick(item);
            return;
        }
    }

    Console.WriteLine($"  (nothing shown is \"{text}\")");
}

// From the touched view up to the first that takes the touch; false when none does.
bool Touch(View view)
{
    for (; view != null; view = view.Parent as View)
    {
        if (view is Spinner spinner && spinner.Enabled)
        {
            dropDown = spinner;
            return true;
        }

        if (view.Enabled && (view.HasOnClickListeners || view.Clickable))
        {
            view.PerformClick();
            return true;
        }

        if (view.Parent is AdapterView list)
        {
            var position = list.IndexOfChild(view);
            list.PerformItemClick(view, position, list.RawAdapter?.GetItemId(position) ?? position);
            return true;
        }
    }

    return false;
}

void Type(string label, string text)
{
    // The field whose hint or id names it, else the first field after the text that labels it.
    var field = Find(label, v => v is EditText) as EditText;
    if (field == null)
    {
        var shown = Roots().SelectMany(Shown).ToList();
        var labelAt = shown.FindIndex(v => v is TextView and not EditText && Same(label, ((TextView)v).Text));
        field = labelAt < 0 ? null : shown.Skip(labelAt).OfType<EditText>().FirstOrDefault();
    }

    if (field == null)
        Console.WriteLine($"  (no field is \"{label}\")");
    else
        field.Text = text;
}

// The back key goes to the window on top: a dialog or pop-up, else an open drawer, else the screen.
void Back()
{
    if (dropDown != null)
    {
        dropDown = null;
        return;
    }

    switch (WindowManagerGlobal.Instance.Windows.LastOrDefault())
    {
        case Dialog dialog:
            dialog.OnBackPressed();
            return;
        case PopupWindow popup:
            popup.Dismiss();
            return;
    }

    if (Drawers().FirstOrDefault(x => x.Layout.IsDrawerOpen(x.Drawer)) is { Layout: { } layout })
        layout.CloseDrawers();
    else
        Top()?.OnBackPressed();
}

// The system's part after the app's work: a finished activity is destroyed and the one below it
// comes back to the front.
void Settle()
{
    var last = "";
    var quiet = 0;
    for (var waited = 0; waited < 20000 && quiet < 6; waited += 150)
    {
        Thread.Sleep(150);
        Run(() =>
        {
            foreach (var activity in Instrumentation.Current.Activities.Where(x => x.IsFinishing).ToList())
            {
                Instrumentation.Current.CallActivityOnPause(activity);
                Instrumentation.Current.CallActivityOnStop(activity);
                Instrumentation.Current.CallActivityOnDestroy(activity);
                if (Top() is { } top && started.Add(top))
                {
                    Instrumentation.Current.CallActivityOnRestart(top);
                    Instrumentation.Current.CallActivityOnStart(top);
                    Instrumentation.Current.CallActivityOnResume(top);
                }
            }
        });
        var now = Snapshot();
        quiet = now == last && mainThread.Pending == 0 ? quiet + 1 : 0;
        last = now;
    }

    started.Clear();
}

string Snapshot()
{
    try
    {
        return Show(peek: true);
    }
    catch (Exception)
    {
        return Guid.NewGuid().ToString();
    }
}

string Show(bool peek = false)
{
    var text = new System.Text.StringBuilder();
    var top = Top();
    if (top == null)
        return "Screen: none (the app has closed)\n";
    // The screen's own fragments; a drawer's show with the drawer.
    var fragments = top is FragmentActivity host
        ? host.SupportFragmentManager.Fragments.Where(x => x.IsVisible && !Drawers().Any(d => AllViews(d.Drawer).Contains(x.View))).Select(x => x.GetType().Name)
        : Enumerable.Empty<string>();
    text.AppendLine($"Screen: {string.Join(" > ", fragments.Prepend(top.GetType().Name))}{(string.IsNullOrEmpty(top.Title) ? "" : $" ({top.Title})")}");
    foreach (var window in WindowManagerGlobal.Instance.Windows)
    {
        var (kind, root) = window is Dialog dialog ? ("Dialog", dialog.FindViewById(Android.Resource.Id.Content)) : ("Pop-up", ((PopupWindow)window).ContentView);
        text.AppendLine($"{kind}: {(window as Dialog)?.Title}");
        Print(root, text);
    }

    if (dropDown != null)
        text.AppendLine("Drop-down:").AppendJoin("", Choices(dropDown).Select(x => $"  - {x}\n"));
    foreach (var (layout, drawer) in Drawers().Where(x => x.Layout.IsDrawerOpen(x.Drawer)))
    {
        text.AppendLine("Drawer:");
        Print(drawer, text);
    }

    text.AppendLine("Shows:");
    Print(top.FindViewById(Android.Resource.Id.Content), text);
    if (!peek)
    {
        foreach (var toast in Toast.Shown.Skip(toasts).ToList())
            text.AppendLine($"Toast: {toast}");
        toasts = Toast.Shown.Count;
        while (mainThread.Errors.TryDequeue(out var error))
            text.AppendLine($"Error: {error.GetType().FullName}: {error.Message}");
    }

    return text.ToString();
}

// The views as a person sees them, in their order: texts, fields with their hints, buttons and
// switches with their states, a list's rows one a line.
void Print(View root, System.Text.StringBuilder text, string indent = "  ")
{
    foreach (var view in Children(root))
    {
        if (view is AdapterView and not Spinner or RecyclerView)
        {
            foreach (var row in Children(view))
                if (string.Join(" | ", Shown(row).Select(Describe).Where(x => x != null)) is { Length: > 0 } line)
                    text.AppendLine($"{indent}- {line}");
            continue;
        }

        if (Describe(view) is { } described)
            text.AppendLine(indent + described);
        Print(view, text, indent);
    }
}

string Describe(View view)
{
    var state = (view.Enabled ? "" : " (disabled)") + (view.Selected ? " (selected)" : "");
    return view switch
    {
        EditText edit => $"[{edit.Hint ?? Name(edit)}: {edit.Text}]{state}",
        Spinner spinner => $"[{spinner.ContentDescription ?? Name(spinner)}: {Choices(spinner).ElementAtOrDefault(spinner.SelectedItemPosition)} v]{state}",
        CompoundButton check => $"[{(check.Checked ? "x" : " ")}] {check.Text}{state}",
        Button button => $"[{button.Text}]{state}",
        TextView label when !string.IsNullOrWhiteSpace(label.Text) => label.Text.Trim() + state,
        AndroidX.AppCompat.Widget.Toolbar toolbar => string.Join(" ", Items(toolbar.Menu).Select(x => $"[{x.TitleFormatted}]").Prepend(toolbar.NavigationIcon != null ? "[Navigate up]" : "")).Trim() is { Length: > 0 } bar ? bar : null,
        not TextView when view.HasOnClickListeners && (view.ContentDescription ?? Name(view)) is { } name => $"[{name}]{state}",
        _ => null,
    };
}

// What a person can see: the windows on top first, then open drawers, then the screen.
IEnumerable<View> Roots()
{
    foreach (var window in WindowManagerGlobal.Instance.Windows.Reverse())
        yield return window is Dialog dialog ? dialog.FindViewById(Android.Resource.Id.Content) : ((PopupWindow)window).ContentView;
    foreach (var (layout, drawer) in Drawers().Where(x => x.Layout.IsDrawerOpen(x.Drawer)))
        yield return drawer;
    if (Top()?.FindViewById(Android.Resource.Id.Content) is { } content)
        yield return content;
}

// In each window from the top: the name as written first, then in any case, then a text holding it.
View Find(string text, Func<View, bool> kind) => Matches(text, kind).FirstOrDefault();

IEnumerable<View> Matches(string text, Func<View, bool> kind) =>
    Roots().Select(root => Shown(root).Where(kind).ToList()).SelectMany(shown =>
        shown.Where(v => Names(v).Any(x => x?.Trim() == text))
            .Concat(shown.Where(v => Names(v).Any(x => Same(text, x))))
            .Concat(shown.Where(v => v is TextView t && t.Text?.Contains(text, StringComparison.OrdinalIgnoreCase) == true)))
        .Distinct();

IEnumerable<string> Names(View view)
{
    if (view is TextView text)
    {
        yield return text.Text;
        yield return text.Hint;
    }

    if (view is Spinner spinner)
        yield return Choices(spinner).ElementAtOrDefault(spinner.SelectedItemPosition);
    yield return view.ContentDescription;
    yield return Name(view);
}

// A drop-down's items, as its adapter shows them.
IEnumerable<string> Choices(Spinner spinner) =>
    Enumerable.Range(0, spinner.Adapter?.Count ?? 0)
        .Select(i => string.Join(" ", Shown(spinner.Adapter.GetDropDownView(i, null, spinner)).OfType<TextView>().Select(x => x.Text?.Trim()).Where(x => !string.IsNullOrEmpty(x))));

// The shown views below a root, in order; drawers show on their own, when open.
IEnumerable<View> Shown(View root) =>
    root == null || root.Visibility != ViewStates.Visible
        ? Enumerable.Empty<View>()
        : Children(root).SelectMany(Shown).Prepend(root);

IEnumerable<View> Children(View view)
{
    if (view is not ViewGroup group)
        yield break;
    for (var i = 0; i < group.ChildCount; i++)
    {
        var child = group.GetChildAt(i);
        if (child.Visibility == ViewStates.Visible && !(group is DrawerLayout && IsDrawer(child)))
            yield return child;
    }
}

IEnumerable<(DrawerLayout Layout, View Drawer)> Drawers() =>
    Top()?.FindViewById(Android.Resource.Id.Content) is { } content
        ? AllViews(content).OfType<DrawerLayout>().SelectMany(layout => Enumerable.Range(0, layout.ChildCount).Select(layout.GetChildAt).Where(IsDrawer).Select(drawer => (layout, drawer)))
        : Enumerable.Empty<(DrawerLayout, View)>();

IEnumerable<View> AllViews(View view) =>
    view is ViewGroup group ? Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt).SelectMany(AllViews).Prepend(view) : new[] { view };

static bool IsDrawer(View view) => view.LayoutParameters is DrawerLayout.LayoutParams { Gravity: not 0 };

static IEnumerable<IMenuItem> Items(IMenu menu) =>
    Enumerable.Range(0, menu?.Size() ?? 0).Select(menu.GetItem).Where(x => x.IsVisible);

string Name(View view)
{
    try
    {
        return view.Id > 0 ? view.Resources?.GetResourceEntryName(view.Id) : null;
    }
    catch (Android.Content.Res.Resources.NotFoundException)
    {
        return null;
    }
}

static bool Same(string wanted, string text) => text != null && string.Equals(wanted, text.Trim(), StringComparison.OrdinalIgnoreCase);

static Activity Top() => Instrumentation.Current.Activities.LastOrDefault(x => !x.IsFinishing);

// The app's work on its main thread; what it throws is shown rather than ending the program.
void Run(Action action)
{
    try
    {
        action();
    }
    catch (Exception e)
    {
        mainThread.Errors.Enqueue(e is TargetInvocationException { InnerException: { } inner } ? inner : e);
    }
}

// The device's main thread as the app's awaits see it: their continuations run on the pool, and what one
// throws is kept to be shown (on a phone it would end the app).
sealed class MainThread : SynchronizationContext
{
    int pending;

    public ConcurrentQueue<Exception> Errors { get; } = new();

    public int Pending => pending;

    public override void Post(SendOrPostCallback callback, object state)
    {
        Interlocked.Increment(ref pending);
        ThreadPool.QueueUserWorkItem(_ =>
        {
            SetSynchronizationContext(this);
            try
            {
                callback(state);
            }
            catch (Exception e)
            {
                Errors.Enqueue(e);
            }
            finally
            {
                Interlocked.Decrement(ref pending);
            }
        });
    }
}
