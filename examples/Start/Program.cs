// Does Android's part of the app's start on the stand-in, and no more: creates the Application,
// runs its OnCreate, starts the launcher activity through its lifecycle, then prints the screen that
// shows and its texts. Then it plays the device's input: one action a line from standard input
// (`tap TEXT`, `type LABEL: TEXT`, `enter`, `swipe left|right`, `pick FILE`, `open URL`, `back`),
// delivered through the views as a touch, typed text, a key, the gallery's answer or a link another
// app hands on would be, on the app's one main thread (the main looper, run on this program's
// thread); once the app's work has settled it prints what shows, what the app opened outside
// itself and the scripts it ran in a shown page. It holds no app logic.
using System.Collections.Concurrent;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using AndroidX.ViewPager2.Widget;
using Nornetix.UI.Droid;
using Handler = Android.OS.Handler;
using Looper = Android.OS.Looper;

// The device gives the app its documents folder (Android's files folder for the app): Documents in
// the folder NORNETIX_DATA_DIR names, where the stand-in keeps the app's preferences.
if (Environment.GetEnvironmentVariable("NORNETIX_DATA_DIR") is { Length: > 0 } dataFolder)
{
    Environment.SetEnvironmentVariable("HOME", dataFolder);
    Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
}

// This thread is the app's main thread: it runs the main looper's queue, one item at a time in the
// order posted. The device (its input and screen) is a thread beside it that posts each action to
// that queue, as a touch or key reaches a phone's main thread, and waits for it.
Looper.PrepareMainLooper();
var mainThread = new Handler(Looper.MainLooper);
var errors = new ConcurrentQueue<Exception>();
var started = new HashSet<Activity>();
var toasts = 0;
var opened = 0;
var ran = new Dictionary<Android.Webkit.WebView, int>();
Spinner dropDown = null;
EditText typedInto = null;

var device = new Thread(() =>
{
    Run(() =>
    {
        var app = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        Instrumentation.Current.CallApplicationOnCreate(app);
        var launcher = typeof(MainApplication).Assembly.GetTypes()
            .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        Instrumentation.Current.Launch(launcher, new Intent(app, launcher));
    });
    Settle();
    Console.Write(Call(() => Show()));

    for (string line; (line = Console.ReadLine()) != null;)
    {
        if (string.IsNullOrWhiteSpace(line))
            continue;
        Console.WriteLine($"> {line}");
        Run(() => Act(line.Trim()));
        Settle();
        Console.Write(Call(() => Show()));
    }

    Looper.MainLooper.Quit();
});
device.Start();

// What an item of the app's work throws is shown rather than ending the program (on a phone it
// would end the app); the loop goes on.
for (var looping = true; looping;)
{
    try
    {
        Looper.Loop();
        looping = false;
    }
    catch (Exception e)
    {
        errors.Enqueue(e is TargetInvocationException { InnerException: { } inner } ? inner : e);
    }
}

void Act(string action)
{
    if (action == "back")
        Back();
    else if (action == "enter")
        Enter();
    else if (action is "swipe left" or "swipe right")
        Swipe(action == "swipe left" ? 1 : -1);
    else if (action.StartsWith("pick "))
        Pick(action[5..].Trim());
    else if (action.StartsWith("open "))
        Open(action[5..].Trim());
    else if (action.StartsWith("tap "))
        Tap(action[4..].Trim());
    else if (action.StartsWith("type ") && action.IndexOf(':') is var colon and > 0)
        Type(action[5..colon].Trim(), action[(colon + 1)..].Trim());
    else
        Console.WriteLine("  (actions: tap TEXT, type LABEL: TEXT, enter, swipe left, swipe right, pick FILE, open URL, back)");
}

// A touch goes to the first shown view that the text names (of several, one that takes clicks, a
// button, first), and from it up to the view that takes clicks: its own click handler, else the
// list's item click for a list's row.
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

    // A link within a shown text whose link movement answers touches, by the link's text.
    foreach (var label in Roots().SelectMany(Shown).OfType<TextView>().Where(x => x.MovementMethod is Android.Text.Method.LinkMovementMethod))
    {
        if (label.TextFormatted is Android.Text.ISpanned spanned
            && spanned.GetSpans(0, label.Text.Length, Java.Lang.Class.FromType(typeof(Android.Text.Style.ClickableSpan))).FirstOrDefault(x => Same(text, label.Text[spanned.GetSpanStart(x)..spanned.GetSpanEnd(x)])) is Android.Text.Style.ClickableSpan link)
        {
            link.OnClick(label);
            return;
        }
    }

    // An element of a shown web page holding script (its onclick, a javascript: link), by its text.
    if (Roots().SelectMany(Shown).OfType<Android.Webkit.WebView>().Any(x => x.Tap(text)))
        return;

    foreach (var shown in MatchesByWindow(text, v => true))
        if (shown.Where(TakesClicks).Concat(shown.Where(v => !TakesClicks(v))).Any(Touch))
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

        // A disabled button takes the touch and does nothing.
        if (TakesClicks(view))
        {
            if (view.Enabled)
                view.PerformClick();
            else
                Console.WriteLine($"  (\"{Names(view).FirstOrDefault(x => !string.IsNullOrWhiteSpace(x))?.Trim()}\" is disabled)");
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
    if (Find(label, v => v is RatingBar) is RatingBar stars && float.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, out var rating))
    {
        // A finger on the stars: the rating bar takes that many.
        stars.Rating = rating;
        return;
    }

    var field = Find(label, v => v is EditText) as EditText;
    if (field == null)
    {
        var shown = Roots().SelectMany(Shown).ToList();
        var labelAt = shown.FindIndex(v => v is TextView and not EditText && Same(label, ((TextView)v).Text));
        field = labelAt < 0 ? null : shown.Skip(labelAt).OfType<EditText>().FirstOrDefault();
    }

    if (field == null)
        Console.WriteLine($"  (no field is \"{label}\")");
    else if (!field.Enabled)
        Console.WriteLine($"  (\"{label}\" is disabled: nothing typed)");
    else
    {
        field.Text = text;
        typedInto = field;
    }
}

// The keyboard's action key (Search, Done...) on the field last typed into, as long as it shows.
void Enter()
{
    if (typedInto == null || !Roots().SelectMany(Shown).Contains(typedInto))
    {
        Console.WriteLine("  (no field typed into shows)");
        return;
    }

    var action = typedInto.ImeOptions & Android.Views.InputMethods.ImeAction.ImeMaskAction;
    typedInto.OnEditorAction(action == Android.Views.InputMethods.ImeAction.Unspecified ? Android.Views.InputMethods.ImeAction.Done : action);
}

// A finger moving the shown pager by one page (left: the next page); the innermost pager that can
// move takes it.
void Swipe(int by)
{
    foreach (var pager in Roots().Take(1).SelectMany(Shown).Where(x => x is ViewPager or ViewPager2).Reverse())
    {
        switch (pager)
        {
            case ViewPager viewPager when viewPager.CurrentItem is var at:
                viewPager.SetCurrentItem(at + by, true);
                if (viewPager.CurrentItem != at)
                    return;
                break;
            case ViewPager2 { UserInputEnabled: true } viewPager2 when viewPager2.CurrentItem is var at:
                viewPager2.SetCurrentItem(at + by, true);
                if (viewPager2.CurrentItem != at)
                    return;
                break;
        }
    }

    Console.WriteLine("  (no shown pager moves that way)");
}

// The gallery's (or the camera's) answer to the newest request the app waits on: the picture FILE,
// as a content URI of the media store in the result (the camera writes it where it was asked to).
void Pick(string file)
{
    var path = Path.GetFullPath(file);
    var awaited = Instrumentation.Current.AwaitedResults.LastOrDefault().Intent;
    if (awaited == null)
    {
        Console.WriteLine("  (nothing waits for a picked file)");
        return;
    }

    if (!File.Exists(path))
    {
        Console.WriteLine($"  (no file \"{file}\")");
        return;
    }

    var resolver = Top()?.ContentResolver ?? new ContentResolver();
    Intent data = null;
    if (awaited.GetParcelableExtra(MediaStore.ExtraOutput) is Android.Net.Uri output)
    {
        using var picture = File.OpenRead(path);
        using var target = resolver.OpenOutputStream(output);
        picture.CopyTo(target);
    }
    else
    {
        data = new Intent().SetData(Android.Net.Uri.Parse(MediaStore.Images.Media.InsertImage(resolver, path, Path.GetFileName(path), null)));
    }

    Instrumentation.Current.SendResult(Result.Ok, data);
}

// A link of a site another app (the browser, mail) hands on, as the device does: a view intent with
// its address, in a new task; the app's activity that declares it takes the link starts, else the
// browser opens it.
void Open(string url) =>
    Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)).AddCategory(Intent.CategoryBrowsable).AddFlags(ActivityFlags.NewTask));

// The back key goes to the window on top: the gallery or camera the app waits on (which answers
// cancelled), a dialog or pop-up, else an open drawer, else the screen.
void Back()
{
    if (dropDown != null)
    {
        dropDown = null;
        return;
    }

    if (Instrumentation.Current.SendResult(Result.Canceled, null))
        return;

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
        var (now, idle) = Call(() =>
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

            return (Snapshot(), Looper.MainLooper.Queue.IsIdle);
        });
        quiet = now == last && idle ? quiet + 1 : 0;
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
        // What the app opened outside itself: a web page's address, else the intent's action.
        foreach (var intent in Instrumentation.Current.StartedIntents.Skip(opened).Where(x => x.Component == null).ToList())
            text.AppendLine($"Opens: {intent.Data?.ToString() ?? string.Join(" ", intent.Action, intent.Type).Trim()}");
        opened = Instrumentation.Current.StartedIntents.Count;
        // The scripts the app ran in a shown page since, one a line.
        foreach (var page in Roots().SelectMany(Shown).OfType<Android.Webkit.WebView>())
        {
            foreach (var script in page.EvaluatedScripts.Skip(ran.GetValueOrDefault(page)))
                text.AppendLine($"Runs: {System.Text.RegularExpressions.Regex.Replace(script, @"\s+", " ").Trim()}");
            ran[page] = page.EvaluatedScripts.Count;
        }
        while (errors.TryDequeue(out var error))
            text.AppendLine($"Error: {error.GetType().FullName}: {error.Message}");
    }

    return text.ToString();
}

// The views as a person sees them, in their order: texts, fields with their hints, buttons and
// switches with their states, a list's rows one a line, a web page's text (a page in a row under
// the row's line; a page that is not text, a video, by its type and size).
void Print(View root, System.Text.StringBuilder text, string indent = "  ")
{
    foreach (var view in Children(root))
    {
        if (view is AdapterView and not Spinner or RecyclerView)
        {
            foreach (var row in Children(view))
            {
                if (string.Join(" | ", Shown(row).Select(Describe).Where(x => x != null)) is { Length: > 0 } line)
                    text.AppendLine($"{indent}- {line}");
                // A web page in the row prints under the row's line.
                foreach (var piece in Shown(row).OfType<Android.Webkit.WebView>().SelectMany(PageLines))
                    text.AppendLine($"{indent}  {piece}");
            }
            continue;
        }

        if (Describe(view) is { } described)
            text.AppendLine(indent + described);
        if (view is Android.Webkit.WebView page)
            foreach (var line in PageLines(page))
                text.AppendLine(indent + line);
        Print(view, text, indent);
    }
}

// A web page's text, one piece a line; a page that is not text, a video, by its type and size.
static IEnumerable<string> PageLines(Android.Webkit.WebView page) =>
    page.PageMedia is { } media ? new[] { $"[{media.Type}, {media.Size} bytes]" } : page.PageText;

string Describe(View view)
{
    var state = (view.Enabled ? "" : " (disabled)") + (view.Selected ? " (selected)" : "");
    return view switch
    {
        EditText edit => $"[{edit.Hint ?? Name(edit)}: {edit.Text}]{state}",
        Spinner spinner => $"[{spinner.ContentDescription ?? Name(spinner)}: {Choices(spinner).ElementAtOrDefault(spinner.SelectedItemPosition)} v]{state}",
        RatingBar stars => $"[{stars.ContentDescription ?? Name(stars)}: {stars.Rating.ToString(System.Globalization.CultureInfo.InvariantCulture)} stars]{state}",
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
View Find(string text, Func<View, bool> kind) => MatchesByWindow(text, kind).SelectMany(x => x).FirstOrDefault();

IEnumerable<List<View>> MatchesByWindow(string text, Func<View, bool> kind) =>
    Roots().Select(root => Shown(root).Where(kind).ToList()).Select(shown =>
        shown.Where(v => Names(v).Any(x => x?.Trim() == text))
            .Concat(shown.Where(v => Names(v).Any(x => Same(text, x))))
            .Concat(shown.Where(v => v is TextView t && t.Text?.Contains(text, StringComparison.OrdinalIgnoreCase) == true))
            .Distinct().ToList());

static bool TakesClicks(View view) => view.HasOnClickListeners || view.Clickable;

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

// Hands work to the app's main thread, behind what is queued there, and waits for it; what it throws
// is shown rather than ending the program. A main thread that does not come back is told.
T Call<T>(Func<T> work)
{
    var result = default(T);
    var done = new ManualResetEventSlim();
    mainThread.Post(() =>
    {
        try
        {
            result = work();
        }
        catch (Exception e)
        {
            errors.Enqueue(e is TargetInvocationException { InnerException: { } inner } ? inner : e);
        }
        finally
        {
            done.Set();
        }
    });
    if (!done.Wait(TimeSpan.FromSeconds(30)))
        Console.WriteLine("  (the app's main thread has not come back in 30 s)");
    return result;
}

void Run(Action action) => Call(() =>
{
    action();
    return 0;
});
