using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Presentation;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Activities;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Features.Account;
using Nornetix.UI.Droid.Features.Home;
using Nornetix.UI.Droid.Features.Settings;
using Nornetix.UI.Droid.Features.SideMenu;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// The start path's screens on the Android stand-in, hosted as ScreenJobsHost hosts them: the site
/// choice, the home dashboard, the side menu and the account menu in the root screens' drawers.
/// </summary>
[Collection("App")]
public class StartPathScreensTests : ScreenJobsHost
{
    private const string Feed = "{\"Total\":1,\"Items\":[{\"Target\":{\"Id\":\"t1\",\"Type\":1},\"Date\":\"2026-12-01T10:00:00\"," +
        "\"User\":{\"Id\":\"u2\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\"},\"Message\":\"Updated the topic\"," +
        "\"Topic\":{\"Id\":\"t1\",\"Title\":\"ACL repair\",\"PrimaryImages\":[]}}]}";

    public StartPathScreensTests(AppHost host) : base(host)
    {
    }

    [Fact]
    public void SiteChoice_TappingASite_OpensTheHomeDashboardWithTheSitesFeed_AndTheMenusInItsDrawers()
    {
        _routes["GET /5/api/activity/advanced"] = Feed;
        _requests.Clear();

        // The feed's service builds the site's URLs from the app's host setting, so the screens
        // run in a process started with it.
        var shown = ChildProcess.Run(typeof(StartPathScreensTests), nameof(SiteChoiceToHome), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("SelectSiteFragment: Step 2 & 3 / ActivityFragment: ACL repair, Updated the topic / left SideMenuFragment, right ProfileFragment", shown);
        Assert.Equal("10", Query(_requests.Single(x => x.StartsWith("GET /5/api/activity/advanced")), "take", "skip").Item1);
    }

    /// <summary>
    /// Signed in with no site chosen: the start page (the site choice), its site 5 tapped, then the
    /// home dashboard's feed and the fragments in its drawers.
    /// </summary>
    internal static async Task<string> SiteChoiceToHome()
    {
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });
        (await NavigationServiceExtensions.ResolveStartupPageNavigation())(ObjectFactory.Instance.Get<INavigationService>());
        var choice = Shown<SelectSiteFragment>();
        var list = choice.View.FindViewById<ListView>(Resource.Id.select_site_list);
        var site = Rows(list, Resource.Id.site_name).ToList().IndexOf("Step 2 & 3");
        list.PerformItemClick(null, site, site);
        await WaitFor(() => Shown<ActivityFragment>() != null);
        var home = Shown<ActivityFragment>();
        await WaitFor(() => Texts(home.View).Contains("ACL repair"));

        var activity = home.Activity;
        var drawers = $"left {activity.SupportFragmentManager.FindFragmentById(Resource.Id.left_drawer)?.GetType().Name}, right {activity.SupportFragmentManager.FindFragmentById(Resource.Id.right_drawer)?.GetType().Name}";
        var feed = Texts(home.View).Where(x => x is "ACL repair" or "Updated the topic");
        return $"{choice.GetType().Name}: Step 2 & 3 / {home.GetType().Name}: {string.Join(", ", feed)} / {drawers}";
    }

    private static T Shown<T>() where T : Fragment =>
        Instrumentation.Current.Activities.OfType<FragmentActivity>().SelectMany(x => x.SupportFragmentManager.Fragments).OfType<T>().LastOrDefault();

    [Fact]
    public void SideMenu_TappingASection_ClosesTheDrawerAndOpensTheSection()
    {
        _routes["GET /5/api/activity/advanced"] = Feed;
        _routes["GET /5/api/index"] = "{\"FeaturedItems\":[],\"Items\":[],\"Groups\":[],\"Events\":[]}";

        var shown = ChildProcess.Run(typeof(StartPathScreensTests), nameof(SideMenuSection), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("Step 2 & 3 / Collaborate,Events,Topics / open True / closed True / GroupsListingViewFragment", shown);
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/index"));
    }

    /// <summary>
    /// The home dashboard's menu button, the side menu it opens (its site and first items), then
    /// its Events item tapped.
    /// </summary>
    internal static async Task<string> SideMenuSection()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowHomeDashboard();
        var home = Shown<ActivityFragment>();
        var drawer = home.Activity.FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
        home.Activity.FindViewById(Resource.Id.toolbar_action).PerformClick();
        var open = drawer.IsDrawerOpen(home.Activity.FindViewById(Resource.Id.left_drawer));
        var menu = (SideMenuFragment)home.Activity.SupportFragmentManager.FindFragmentById(Resource.Id.left_drawer);
        var list = menu.View.FindViewById<ListView>(Resource.Id.side_menu_list);
        var rows = Rows(list, Resource.Id.menu_item_title);
        var events = Array.IndexOf(rows, "Events");
        list.PerformItemClick(null, events, events);

        var closed = !drawer.IsDrawerOpen(home.Activity.FindViewById(Resource.Id.left_drawer));
        var top = ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.FindFragmentById(Resource.Id.containerLayout);
        return $"{menu.View.FindViewById<TextView>(Resource.Id.side_menu_site).Text} / {string.Join(",", rows.Take(3))} / open {open} / closed {closed} / {top?.GetType().Name}";
    }

    [Fact]
    public void AccountMenu_SignOut_EndsTheSessionAndOpensTheSignIn()
    {
        _routes["GET /5/api/activity/advanced"] = Feed;

        var shown = ChildProcess.Run(typeof(StartPathScreensTests), nameof(AccountMenuSignOut), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("Ann Lee / Notifications True / open True / Logout / LoginActivity signed in False", shown);
    }

    /// <summary>
    /// The home dashboard's profile button, the account menu it opens (the user and its items),
    /// then its sign-out button.
    /// </summary>
    internal static async Task<string> AccountMenuSignOut()
    {
        await SignInToSite();
        // The account menu asks for the user and membership again when it starts; signing out
        // waits for that, as a person's tap comes after it.
        var refreshed = false;
        App.Session.MembershipChanged += (s, e) => refreshed = true;
        ObjectFactory.Instance.Get<INavigationService>().ShowHomeDashboard();
        var home = Shown<ActivityFragment>();
        await WaitFor(() => refreshed);
        home.Activity.FindViewById(Resource.Id.toolbar_profile_image).PerformClick();
        var open = home.Activity.FindViewById<DrawerLayout>(Resource.Id.drawer_layout).IsDrawerOpen(home.Activity.FindViewById(Resource.Id.right_drawer));
        var menu = (ProfileFragment)home.Activity.SupportFragmentManager.FindFragmentById(Resource.Id.right_drawer);
        var name = menu.View.FindViewById<TextView>(Resource.Id.profile_name);
        await WaitFor(() => name.Text == "Ann Lee");
        var user = name.Text;
        var items = Rows(menu.View.FindViewById<ListView>(Resource.Id.profile_menu_list), Resource.Id.menu_item_title);
        var logout = menu.View.FindViewById<Button>(Resource.Id.profile_logout);
        logout.PerformClick();
        await WaitFor(() => Instrumentation.Current.Activities.Last() is LoginActivity);

        return $"{user} / Notifications {items.Contains("Notifications")} / open {open} / {logout.Text} / {Instrumentation.Current.Activities.Last().GetType().Name} signed in {App.Session.IsAuthenticated}";
    }
}
