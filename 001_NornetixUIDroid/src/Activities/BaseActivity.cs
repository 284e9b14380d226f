using System;
using Android.Runtime;
using AndroidX.AppCompat.App;
using AndroidX.DrawerLayout.Widget;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities
{
    /// <summary>
    /// Base of the app's activities.
    /// </summary>
    public abstract class BaseActivity : AppCompatActivity
    {
        protected BaseActivity()
        {
        }

        protected BaseActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected Bindings Bindings { get; } = new Bindings();

        /// <summary>
        /// The screen's toolbar; null until CreateToolbar has run.
        /// </summary>
        protected CustomToolbar CustomToolbar { get; private set; }

        /// <summary>
        /// Builds the toolbar over the content view's toolbar and drawer; the layout must already
        /// be set and hold the toolbar, drawer_layout and, optionally, the left and right drawers.
        /// </summary>
        protected void CreateToolbar()
        {
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            CustomToolbar = new CustomToolbar(
                toolbar,
                FindViewById<DrawerLayout>(Resource.Id.drawer_layout),
                FindViewById(Resource.Id.left_drawer),
                FindViewById(Resource.Id.right_drawer),
                this);
        }
    }
}
