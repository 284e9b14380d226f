// Stand-in of Android for this project: androidx.fragment.app.FragmentActivity, an activity whose
// fragments (SupportFragmentManager) follow its lifecycle.
using Android.OS;
using Android.Runtime;

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        bool viewsCreated;

        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(this, null);
        }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            SupportFragmentManager = new FragmentManager(this, null);
        }

        public FragmentManager SupportFragmentManager { get; }

        /// <summary>
        /// Fragments are created here only after the activity's own OnCreate has returned, so a
        /// layout set in OnCreate is present when their views go into their containers.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportFragmentManager.DispatchState(Fragment.Created);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!viewsCreated)
            {
                viewsCreated = true;
                SupportFragmentManager.DispatchState(Fragment.ActivityCreated);
            }
            SupportFragmentManager.DispatchState(Fragment.Started);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SupportFragmentManager.DispatchState(Fragment.Resumed);
        }

        protected override void OnPause()
        {
            SupportFragmentManager.DispatchState(Fragment.Started);
            base.OnPause();
        }

        protected override void OnStop()
        {
            SupportFragmentManager.DispatchState(Fragment.ActivityCreated);
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            SupportFragmentManager.DispatchState(Fragment.Initializing);
            base.OnDestroy();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Each added fragment's state goes into its own SavedState bundle, not into outState,
            // so unlike AndroidX no fragment state is written to the activity's bundle.
            base.OnSaveInstanceState(outState);
            SupportFragmentManager.SaveState(outState);
        }

        public override void OnBackPressed()
        {
            if (!OnBackPressedDispatcher.HasEnabledCallbacks && SupportFragmentManager.PopBackStackImmediate())
                return;
            base.OnBackPressed();
        }
    }
}
