// Stand-in of Android for this project: android.app.Activity, a screen. Its lifecycle runs when
// the host calls it (Instrumentation.CallActivityOn...); each step tells the app's activity
// lifecycle callbacks. Its lifecycle moves as the system moves it: a step the activity has already
// passed (a pause of a paused or stopped activity, a stop of a stopped one, a start or resume of a
// resumed one) does nothing, and a stop of a resumed activity pauses it first. Its content view is
// the root of its window.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class Activity : ContextThemeWrapper
    {
        FrameLayout content;
        // Created (or stopped), started, resumed or paused, as ActivityThread keeps it.
        LifecycleState state;

        enum LifecycleState
        {
            Stopped,
            Started,
            Resumed,
            Paused,
        }

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Application Application { get; private set; }

        public Intent Intent { get; set; } = new Intent();

        public virtual string Title { get; set; }

        public Window Window { get; private set; }

        public IWindowManager WindowManager { get; } = new WindowManagerImpl();

        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public MenuInflater MenuInflater => new MenuInflater(this);

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        /// <summary>
        /// Always null here. On Android it is the view that holds focus in the activity's window.
        /// </summary>
        public View CurrentFocus => null;

        public bool IsFinishing { get; internal set; }

        internal bool IsResumed => state == LifecycleState.Resumed;

        public bool IsDestroyed { get; private set; }

        public bool IsChangingConfigurations { get; private set; }

        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }

        public Result ResultCode { get; private set; } = Result.Canceled;

        public Intent ResultData { get; private set; }

        internal void Attach(Context baseContext, Application application, Intent intent)
        {
            if (BaseContext == null)
                AttachBaseContext(baseContext);
            Application = application;
            if (intent != null)
                Intent = intent;
            Window ??= new Window(this);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        public virtual bool DispatchTouchEvent(MotionEvent ev) => content?.DispatchTouchEvent(ev) ?? false;

        public virtual void SetContentView(int layoutResID)
        {
            Content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Content, true);
        }

        public virtual void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            Content.RemoveAllViews();
            Content.AddView(view, @params);
        }

        public virtual void AddContentView(View view, ViewGroup.LayoutParams @params) => Content.AddView(view, @params);

        // The window's content frame (android.R.id.content).
        internal FrameLayout Content
        {
            get
            {
                if (content == null)
                {
                    content = new FrameLayout(this) { Id = Android.Resource.Id.Content };
                    content.IsWindowRoot = true;
                }
                return content;
            }
        }

        public virtual View FindViewById(int id) => Content.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        // At once on the main thread, else queued to it.
        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread)
                action();
            else
                new Handler(Looper.MainLooper).Post(action);
        }

        public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        /// <summary>
        /// Only sets IsFinishing, so the activity's state does not change here. On Android,
        /// finishing also makes the system pause, stop and destroy the activity.
        /// </summary>
        public virtual void Finish() => IsFinishing = true;

        /// <summary>
        /// Finishes only this activity. On Android, the activities below it in the task that share
        /// its affinity finish too.
        /// </summary>
        public void FinishAffinity() => Finish();

        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        public override void StartActivity(Intent intent) => Instrumentation.Current.ExecStartActivity(this, intent, -1);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => Instrumentation.Current.ExecStartActivity(this, intent, requestCode);

        internal void DispatchActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        /// <summary>
        /// Grants every permission at once and calls back before returning. On Android the user is
        /// asked, the answer may be a denial, and the callback comes later.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
            => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(_ => Android.Content.PM.Permission.Granted).ToArray());

        /// <summary>
        /// Does nothing here. On Android it makes the options menu be built again through
        /// OnCreateOptionsMenu.
        /// </summary>
        public virtual void InvalidateOptionsMenu()
        {
        }

        internal void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            Application?.DispatchActivityCreated(this, savedInstanceState);
            OnPostCreate(savedInstanceState);
        }

        internal void PerformStart()
        {
            if (state != LifecycleState.Stopped)
                return;
            state = LifecycleState.Started;
            OnStart();
            Application?.DispatchActivityStarted(this);
        }

        internal void PerformRestart()
        {
            if (state == LifecycleState.Stopped)
                OnRestart();
        }

        internal void PerformResume()
        {
            if (state is not (LifecycleState.Started or LifecycleState.Paused))
                return;
            state = LifecycleState.Resumed;
            OnResume();
            Application?.DispatchActivityResumed(this);
            OnPostResume();
        }

        internal void PerformPause()
        {
            if (state != LifecycleState.Resumed)
                return;
            state = LifecycleState.Paused;
            OnPause();
            Application?.DispatchActivityPaused(this);
        }

        internal void PerformStop()
        {
            PerformPause();
            if (state == LifecycleState.Stopped)
                return;
            state = LifecycleState.Stopped;
            OnStop();
            Application?.DispatchActivityStopped(this);
        }

        internal void PerformSaveInstanceState(Bundle outState)
        {
            OnSaveInstanceState(outState);
            Application?.DispatchActivitySaveInstanceState(this, outState);
        }

        internal void PerformRestoreInstanceState(Bundle savedInstanceState) => OnRestoreInstanceState(savedInstanceState);

        internal void PerformNewIntent(Intent intent)
        {
            Intent = intent;
            OnNewIntent(intent);
        }

        internal void PerformDestroy()
        {
            IsDestroyed = true;
            OnDestroy();
            Application?.DispatchActivityDestroyed(this);
        }

        internal void PerformConfigurationChange(bool changing) => IsChangingConfigurations = changing;
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }
}
