using System;
using Android.Runtime;
using AndroidX.AppCompat.App;
using AndroidX.DrawerLayout.Widget;
using Nornetix.UI.Droid.Features.Account;
using Nornetix.UI.Droid.Features.SideMenu;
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
        /// be set and hold the toolbar, drawer_layout and, optionally, the left and right drawers,
        /// which get the side menu and the account menu.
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

            AddDrawerContent(Resource.Id.left_drawer, () => new SideMenuFragment());
            AddDrawerContent(Resource.Id.right_drawer, () => new ProfileFragment());
        }

        /// <summary>
        /// After a restore the fragment manager brings the drawer's fragment back itself.
        /// </summary>
        private void AddDrawerContent(int drawerId, Func<AndroidX.Fragment.App.Fragment> create)
        {
            if (FindViewById(drawerId) != null && SupportFragmentManager.FindFragmentById(drawerId) == null)
            {
                SupportFragmentManager.BeginTransaction()
                    .Replace(drawerId, create())
                    .Commit();
            }
        }
    }
}
