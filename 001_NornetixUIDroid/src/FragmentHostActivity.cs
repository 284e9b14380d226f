using System.ComponentModel;
using Android.OS;
using AndroidX.Fragment.App;
using Nornetix.UI.Droid.Activities;

namespace Nornetix.UI.Droid
{
    /// <summary>
    /// An activity that shows one fragment, the one CreateContent gives, and takes its title from
    /// the fragment's NavigationItem. A root screen (one navigation Sets, once a site is chosen)
    /// shows it under the toolbar, with the side menu and the account menu in its drawers.
    /// </summary>
    public abstract class FragmentHostActivity : BaseActivity
    {
        private NavigationItem navigationItem;

        protected Fragment HostedFragment => SupportFragmentManager.FindFragmentById(Resource.Id.containerLayout);

        protected abstract Fragment CreateContent();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var isRoot = Intent?.GetIntExtra("navigation.Type", -1) == (int)Core.Presentation.NavigationType.Set && Core.BusinessLogic.App.Session.Site != null;
            SetContentView(isRoot ? Resource.Layout.activity_root_fragment_host : Resource.Layout.activity_fragment_host);
            if (isRoot)
            {
                CreateToolbar();
            }

            // After a restore the fragment manager brings the hosted fragment back itself.
            if (savedInstanceState == null)
            {
                SupportFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.containerLayout, CreateContent())
                    .Commit();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (navigationItem == null && HostedFragment is INavigationItemHost host && host.NavigationItem != null)
            {
                navigationItem = host.NavigationItem;
                navigationItem.PropertyChanged += NavigationItem_PropertyChanged;
                SetTitle();
            }
        }

        protected override void OnDestroy()
        {
            if (navigationItem != null)
            {
                navigationItem.PropertyChanged -= NavigationItem_PropertyChanged;
            }

            base.OnDestroy();
        }

        private void NavigationItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(NavigationItem.Title))
            {
                SetTitle();
            }
        }

        private void SetTitle()
        {
            Title = navigationItem.Title;
            if (CustomToolbar != null)
            {
                CustomToolbar.Title = navigationItem.Title;
            }
        }
    }
}
