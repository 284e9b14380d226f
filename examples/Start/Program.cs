// Does Android's part of the app's start on the stand-in, and no more: creates the Application,
// runs its OnCreate, starts the launcher activity through its lifecycle, then prints the screen that
// shows and its texts.
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid;

var app = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
Instrumentation.Current.CallApplicationOnCreate(app);

var launcher = typeof(MainApplication).Assembly.GetTypes()
    .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
Instrumentation.Current.Launch(launcher, new Intent(app, launcher));

var shown = Instrumentation.Current.Activities.Last();
Console.WriteLine($"Screen: {shown.GetType().Name} ({shown.Title})");
Print(shown.FindViewById(Android.Resource.Id.Content));

static void Print(View view)
{
    if (view is TextView text && (!string.IsNullOrEmpty(text.Text) || !string.IsNullOrEmpty(text.Hint)))
        Console.WriteLine($"  {view.GetType().Name}: {(string.IsNullOrEmpty(text.Text) ? text.Hint : text.Text)}");
    if (view is ViewGroup group)
        for (var i = 0; i < group.ChildCount; i++)
            Print(group.GetChildAt(i));
}
