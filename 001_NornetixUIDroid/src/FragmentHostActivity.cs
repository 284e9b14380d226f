using System.ComponentModel;
using Android.OS;
using AndroidX.Fragment.App;
using Nornetix.UI.Droid.Activities;

namespace Nornetix.UI.Droid
{
    /// <summary>
    /// An activity that shows one fragment, the one CreateContent gives, and takes its title from
    /// the fragment's NavigationItem.
    /// </summary>
    public abstract class FragmentHostActivity : BaseActivity
    {
        private NavigationItem navigationItem;

        protected Fragment HostedFragment => SupportFragmentManager.FindFragmentById(Resource.Id.containerLayout);

        protected abstract Fragment CreateContent();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_fragment_host);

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
                Title = navigationItem.Title;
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
                Title = navigationItem.Title;
            }
        }
    }
}
