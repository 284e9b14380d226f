// Stand-in of Android for this project: android.app.Instrumentation, what the host calls to run an
// application's and activities' lifecycles. StartActivity of a screen's class, or of an action and
// data that an app's activity declares it takes ([IntentFilter]: a view intent of a site's link),
// makes that activity and runs it to resumed (the resumed one paused, and stopped once the work that
// started it is over, as the system stops it when the main thread is idle); an activity finished in
// its OnCreate is not started, and one an activity starts while it is being launched starts once
// that launch is over (resumed), as the system starts it after. Other intents (a browser, a share
// sheet...) are only kept in StartedIntents, and one started for a result (the gallery, the camera)
// waits in AwaitedResults for its answer (SendResult). An intent with NewTask | ClearTask starts a
// new task: the old task's activities are finished and destroyed with that stop.
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Instrumentation : Java.Lang.Object
    {
        public static Instrumentation Current { get; set; } = new Instrumentation();

        public List<Intent> StartedIntents { get; } = new();

        public List<Activity> Activities { get; } = new();

        // The intents outside the app whose result the app waits for, the newest last, each with
        // where its answer goes.
        public List<(Intent Intent, Action<Result, Intent> Answer)> AwaitedResults { get; } = new();

        // Answers the newest awaited result; false when none is awaited.
        public bool SendResult(Result resultCode, Intent data)
        {
            if (AwaitedResults.Count == 0)
                return false;
            var awaited = AwaitedResults[^1];
            AwaitedResults.RemoveAt(AwaitedResults.Count - 1);
            awaited.Answer(resultCode, data);
            return true;
        }

        public void CallApplicationOnCreate(Application app) => app.OnCreate();

        public Activity NewActivity(Type type, Context context, Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Attach(context ?? Application.Context, Application.Context as Application, intent);
            return activity;
        }

        public void CallActivityOnCreate(Activity activity, Bundle icicle)
        {
            activity.Attach(Application.Context, Application.Context as Application, null);
            if (!Activities.Contains(activity))
                Activities.Add(activity);
            activity.PerformCreate(icicle);
        }

        public void CallActivityOnStart(Activity activity) => activity.PerformStart();

        public void CallActivityOnRestart(Activity activity) => activity.PerformRestart();

        public void CallActivityOnResume(Activity activity) => activity.PerformResume();

        public void CallActivityOnPause(Activity activity) => activity.PerformPause();

        public void CallActivityOnStop(Activity activity) => activity.PerformStop();

        public void CallActivityOnSaveInstanceState(Activity activity, Bundle outState) => activity.PerformSaveInstanceState(outState);

        public void CallActivityOnRestoreInstanceState(Activity activity, Bundle savedInstanceState) => activity.PerformRestoreInstanceState(savedInstanceState);

        public void CallActivityOnNewIntent(Activity activity, Intent intent) => activity.PerformNewIntent(intent);

        public void CallActivityOnDestroy(Activity activity)
        {
            activity.PerformDestroy();
            Activities.Remove(activity);
        }

        int launching;
        readonly Queue<Action> afterLaunch = new();

        // Runs a new activity from created to resumed.
        public Activity Launch(Type type, Intent intent, Bundle savedInstanceState = null)
        {
            var activity = NewActivity(type, Application.Context, intent);
            launching++;
            try
            {
                CallActivityOnCreate(activity, savedInstanceState);
                if (!activity.IsFinishing)
                {
                    CallActivityOnStart(activity);
                    CallActivityOnResume(activity);
                }
            }
            finally
            {
                launching--;
            }

            while (launching == 0 && afterLaunch.TryDequeue(out var start))
                start();
            return activity;
        }

        internal void ExecStartActivity(Context who, Intent intent, int requestCode)
        {
            StartedIntents.Add(intent);
            if (intent.Component == null && Resolve(intent, who) is { } declared)
                intent.SetComponent(new ComponentName(who, declared));
            var type = intent.Component?.Type;
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                if (requestCode >= 0 && who is Activity waiting)
                    AwaitedResults.Add((intent, (resultCode, data) => waiting.DispatchActivityResult(requestCode, resultCode, data)));
                return;
            }
            if (launching > 0)
            {
                afterLaunch.Enqueue(() => StartNow(type, intent));
                return;
            }

            StartNow(type, intent);
        }

        void StartNow(Type type, Intent intent)
        {
            var covered = Activities.Where(x => x.IsResumed).ToList();
            var cleared = intent.Flags.HasFlag(ActivityFlags.NewTask | ActivityFlags.ClearTask) ? Activities.ToList() : new List<Activity>();
            covered.ForEach(CallActivityOnPause);
            Launch(type, intent);
            new Handler(Looper.MainLooper).Post(() =>
            {
                covered.ForEach(CallActivityOnStop);
                foreach (var old in cleared)
                {
                    old.IsFinishing = true;
                    CallActivityOnDestroy(old);
                }
            });
        }

        // The app's activity declaring an intent filter that takes the intent (its selector, where
        // it has one): its action, each of its categories, and its data's scheme, host and path.
        static Type Resolve(Intent intent, Context who)
        {
            var wanted = intent.Selector ?? intent;
            var data = wanted.Data;
            return (Application.Context ?? who)?.GetType().Assembly.GetTypes()
                .FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(IntentFilterAttribute), false).Cast<IntentFilterAttribute>().Any(f =>
                    f.Actions.Contains(wanted.Action)
                    && wanted.Categories.All(c => f.Categories?.Contains(c) == true)
                    && (data == null || (f.DataSchemes ?? new[] { f.DataScheme }).Contains(data.Scheme)
                        && (f.DataHost == null && f.DataHosts == null || (f.DataHosts ?? new[] { f.DataHost }).Contains(data.Host))
                        && (f.DataPathPrefix == null || data.Path?.StartsWith(f.DataPathPrefix) == true))));
        }
    }
}
