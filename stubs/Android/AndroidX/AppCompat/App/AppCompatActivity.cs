// Stand-in of Android for this project: androidx.appcompat.app.AppCompatActivity, an activity with
// a support action bar (the toolbar set on it).
using Android.Runtime;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity()
        {
        }

        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);

        /// <summary>
        /// This stub always calls OnBackPressed and returns true. AndroidX instead starts the
        /// parent activity's up intent, and returns false when there is none.
        /// </summary>
        public virtual bool OnSupportNavigateUp()
        {
            OnBackPressed();
            return true;
        }

        public void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();
    }

    public class ActionBar : Java.Lang.Object
    {
        readonly AndroidX.AppCompat.Widget.Toolbar toolbar;

        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => this.toolbar = toolbar;

        public string Title { get => toolbar.Title; set => toolbar.Title = value; }

        public string Subtitle { get => toolbar.Subtitle; set => toolbar.Subtitle = value; }

        public bool IsShowing => toolbar.Visibility == Android.Views.ViewStates.Visible;

        public void Show() => toolbar.Visibility = Android.Views.ViewStates.Visible;

        public void Hide() => toolbar.Visibility = Android.Views.ViewStates.Gone;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUp = showHomeAsUp;

        public bool DisplayHomeAsUp { get; private set; }

        /// <summary>
        /// Empty here, unlike AndroidX, where false hides the title.
        /// </summary>
        public void SetDisplayShowTitleEnabled(bool showTitle)
        {
        }

        public void SetHomeAsUpIndicator(int resId) => toolbar.SetNavigationIcon(resId);

        public void SetHomeAsUpIndicator(Android.Graphics.Drawables.Drawable indicator) => toolbar.NavigationIcon = indicator;
    }
}
