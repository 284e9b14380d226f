/*
 * Drives the start-path screens and the menus and screens reached from them through Android
 * instrumentation, and checks both what they show and what they send to the local listener. Most
 * facts set routes or wrap _host.Respond, then run a scenario method by name in a child process
 * given the listener's BaseUrl. The scenario returns one string, which the fact compares whole,
 * and the fact then inspects _requests or _host.Seen for the calls made. Scenarios sign in,
 * navigate through INavigationService, find fragments with Shown and poll with WaitFor before
 * reading views. The registration and feature-notice facts host their screens in this process
 * instead.
 */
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
using Nornetix.UI.Droid.Extensions;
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
    /// <summary>
    /// A one-item activity feed. Its topic title and message are the two texts the home scenarios
    /// look for, and the change-site fact swaps the title with Replace so that its feed can be told
    /// apart.
    /// </summary>
    private const string Feed = "{\"Total\":1,\"Items\":[{\"Target\":{\"Id\":\"t1\",\"Type\":1},\"Date\":\"2026-12-01T10:00:00\"," +
        "\"User\":{\"Id\":\"u2\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\"},\"Message\":\"Updated the topic\"," +
        "\"Topic\":{\"Id\":\"t1\",\"Title\":\"ACL repair\",\"PrimaryImages\":[]}}]}";

    /// <summary>
    /// Registers no routes. Each fact adds the ones its scenario needs before running it.
    /// </summary>
    public StartPathScreensTests(AppHost host) : base(host)
    {
    }

    [Fact]
    public void SiteChoice_TappingASite_OpensTheHomeDashboardWithTheSitesFeed_AndTheMenusInItsDrawers()
    {
        // Served for the home dashboard's feed request.
        _routes["GET /5/api/activity/advanced"] = Feed;
        // Clearing here means the Single below sees only the scenario's requests, and it fails
        // unless the feed was asked for exactly once.
        _requests.Clear();

        // The feed's service builds the site's URLs from the app's host setting, so the screens
        // run in a process started with it.
        var shown = ChildProcess.Run(typeof(StartPathScreensTests), nameof(SiteChoiceToHome), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // Three parts joined by " / ", in the order SiteChoiceToHome builds them: the site choice,
        // the feed's two texts and the drawers' fragment types.
        Assert.Equal("SelectSiteFragment: Step 2 & 3 / ActivityFragment: ACL repair, Updated the topic / left SideMenuFragment, right ProfileFragment", shown);
        // The feed request is found in the recording and read with Query (take named first), and
        // the first value Query returns must be 10.
        Assert.Equal("10", Query(_requests.Single(x => x.StartsWith("GET /5/api/activity/advanced")), "take", "skip").Item1);
    }

    /// <summary>
    /// Signed in with no site chosen: the start page (the site choice), its site 5 tapped, then the
    /// home dashboard's feed and the fragments in its drawers.
    /// </summary>
    internal static async Task<string> SiteChoiceToHome()
    {
        // Signs in through the session directly. ResolveStartupPageNavigation then yields a
        // navigation action, which is called with the app's navigation service.
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });
        (await NavigationServiceExtensions.ResolveStartupPageNavigation())(ObjectFactory.Instance.Get<INavigationService>());
        // Read without waiting, so the site choice must already be shown when the navigation call
        // returns; otherwise choice is null and the next line throws.
        var choice = Shown<SelectSiteFragment>();
        var list = choice.View.FindViewById<ListView>(Resource.Id.select_site_list);
        // The row's position among the site names; IndexOf gives -1 when the name is absent.
        var site = Rows(list, Resource.Id.site_name).ToList().IndexOf("Step 2 & 3");
        // The same index is passed as both position and id, with no row view.
        list.PerformItemClick(null, site, site);
        await WaitFor(() => Shown<ActivityFragment>() != null);
        // Read again because WaitFor's condition does not keep the fragment it found.
        var home = Shown<ActivityFragment>();
        // The feed's rows fill in only after the fragment appears, so the wait is on the topic's
        // title.
        await WaitFor(() => Texts(home.View).Contains("ACL repair"));

        var activity = home.Activity;
        // Each drawer container is asked for its fragment; when one is empty, ?. leaves its name
        // blank and the expected string cannot match.
        var drawers = $"left {activity.SupportFragmentManager.FindFragmentById(Resource.Id.left_drawer)?.GetType().Name}, right {activity.SupportFragmentManager.FindFragmentById(Resource.Id.right_drawer)?.GetType().Name}";
        // Keeps only the two feed texts, in the order the view holds them.
        var feed = Texts(home.View).Where(x => x is "ACL repair" or "Updated the topic");
        return $"{choice.GetType().Name}: Step 2 & 3 / {home.GetType().Name}: {string.Join(", ", feed)} / {drawers}";
    }

    /// <summary>
    /// Looks across every started activity's fragments and takes the last fragment of type T, so
    /// the most recently added one wins; returns null when none is shown.
    /// </summary>
    private static T Shown<T>() where T : Fragment =>
        Instrumentation.Current.Activities.OfType<FragmentActivity>().SelectMany(x => x.SupportFragmentManager.Fragments).OfType<T>().LastOrDefault();

    [Fact]
    public void SideMenu_TappingASection_ClosesTheDrawerAndOpensTheSection()
    {
        _routes["GET /5/api/activity/advanced"] = Feed;
        // An empty index response for the Events section to load.
        _routes["GET /5/api/index"] = "{\"FeaturedItems\":[],\"Items\":[],\"Groups\":[],\"Events\":[]}";

        var shown = ChildProcess.Run(typeof(StartPathScreensTests), nameof(SideMenuSection), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // rows.Take(3) gives the menu's first three titles; "open" is read after the menu button
        // and "closed" after the Events tap.
        Assert.Equal("Step 2 & 3 / Collaborate,Events,Topics / open True / closed True / GroupsListingViewFragment", shown);
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/index"));
    }

    /// <summary>
    /// The home dashboard's menu button, the side menu it opens (its site and first items), then
    /// its Events item tapped.
    /// </summary>
    internal static async Task<string> SideMenuSection()
    {
        // Unlike SiteChoiceToHome, this uses the shared sign-in helper before showing the home
        // dashboard directly.
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowHomeDashboard();
        var home = Shown<ActivityFragment>();
        // The activity's drawer layout and its left drawer view, used to ask whether that drawer
        // is open.
        var drawer = home.Activity.FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
        var left = home.Activity.FindViewById(Resource.Id.left_drawer);
        home.Activity.FindViewById(Resource.Id.toolbar_action).PerformClick();
        // Read right after the click with no wait, so the drawer must report open at once.
        var open = drawer.IsDrawerOpen(left);
        // The cast throws if the left drawer holds any fragment other than the side menu.
        var menu = (SideMenuFragment)home.Activity.SupportFragmentManager.FindFragmentById(Resource.Id.left_drawer);
        var site = menu.View.FindViewById<TextView>(Resource.Id.side_menu_site).Text;
        var list = menu.View.FindViewById<ListView>(Resource.Id.side_menu_list);
        var rows = Rows(list, Resource.Id.menu_item_title);
        // Rows gives an array here; Array.IndexOf finds the Events row, or -1 if it is missing.
        var events = Array.IndexOf(rows, "Events");
        // The section opens as a new task, in place of the home's screen.
        list.PerformItemClick(null, events, events);

        // Also read without waiting: the tap must close the drawer before PerformItemClick
        // returns.
        var closed = !drawer.IsDrawerOpen(left);
        // The last activity's container holds the opened section, since the section starts an
        // activity of its own.
        var top = ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.FindFragmentById(Resource.Id.containerLayout);
        return $"{site} / {string.Join(",", rows.Take(3))} / open {open} / closed {closed} / {top?.GetType().Name}";
    }

    [Fact]
    public void AccountMenu_SignOut_EndsTheSessionAndOpensTheSignIn_AndBackThenLeavesTheApp()
    {
        // The home dashboard needs its feed before the account menu is opened from it.
        _routes["GET /5/api/activity/advanced"] = Feed;

        var shown = ChildProcess.Run(typeof(StartPathScreensTests), nameof(AccountMenuSignOut), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // The user's name, whether Notifications is listed, the drawer state, the sign-out label,
        // the sign-in screen's type with the session state, and what is left after back.
        Assert.Equal("Ann Lee / Notifications True / open True / Logout / LoginActivity signed in False / back: none", shown);
    }

    /// <summary>
    /// The home dashboard's profile button, the account menu it opens (the user and its items),
    /// then its sign-out button, and the back key on the sign-in screen it opens (a new task: the
    /// signed-in screens are gone).
    /// </summary>
    internal static async Task<string> AccountMenuSignOut()
    {
        await SignInToSite();
        // The account menu asks for the user and membership again when it starts; signing out
        // waits for that, as a person's tap comes after it.
        var refreshed = false;
        // Subscribed before the dashboard is shown, so a membership change raised while the menu
        // starts is not missed.
        App.Session.MembershipChanged += (s, e) => refreshed = true;
        ObjectFactory.Instance.Get<INavigationService>().ShowHomeDashboard();
        var home = Shown<ActivityFragment>();
        await WaitFor(() => refreshed);
        home.Activity.FindViewById(Resource.Id.toolbar_profile_image).PerformClick();
        // Whether the right drawer is open, read immediately after the profile button.
        var open = home.Activity.FindViewById<DrawerLayout>(Resource.Id.drawer_layout).IsDrawerOpen(home.Activity.FindViewById(Resource.Id.right_drawer));
        var menu = (ProfileFragment)home.Activity.SupportFragmentManager.FindFragmentById(Resource.Id.right_drawer);
        var name = menu.View.FindViewById<TextView>(Resource.Id.profile_name);
        // The user's name fills in after the menu's data arrives, so it is awaited before being
        // read.
        await WaitFor(() => name.Text == "Ann Lee");
        var user = name.Text;
        var items = Rows(menu.View.FindViewById<ListView>(Resource.Id.profile_menu_list), Resource.Id.menu_item_title);
        var logout = menu.View.FindViewById<Button>(Resource.Id.profile_logout);
        // The sign-out button; its label is also part of the result.
        logout.PerformClick();
        // The sign-in opens in a new task: the home's screen goes once the sign-in shows.
        await WaitFor(() => Instrumentation.Current.Activities.ToArray() is [LoginActivity]);
        // After the wait the sign-in is the only activity, so Last is that screen.
        var signIn = Instrumentation.Current.Activities.Last();
        signIn.OnBackPressed();
        // Finishing activities are dropped; "none" stands in when every activity is finishing,
        // which is what the expected "back: none" requires.
        var left = Instrumentation.Current.Activities.Where(x => !x.IsFinishing).Select(x => x.GetType().Name).DefaultIfEmpty("none");

        // IsAuthenticated must read False once sign-out has run.
        return $"{user} / Notifications {items.Contains("Notifications")} / open {open} / {logout.Text} / {signIn.GetType().Name} signed in {App.Session.IsAuthenticated} / back: {string.Join(",", left)}";
    }

    [Fact]
    public void Notifications_ShowTheUsersNotifications_AndTappingOneMarksItRead()
    {
        // One unread notification, served with state 1.
        _routes["GET /5/api/notificationsystem/activenotifications"] = "{\"Total\":1,\"Items\":[{\"NotificationGuid\":\"3f1c2a10-0000-4000-8000-000000000001\"," +
            "\"NotificationHeader\":\"New case vote\",\"NotificationTextMessage\":\"Cy Do voted on your case C-1.\",\"CreatedAt\":\"2026-12-10T08:00:00Z\",\"NotificationState\":1}]}";
        // Cleared so only this scenario's requests are searched below.
        _requests.Clear();

        // The notifications' service builds the site's URLs from the app's host setting, so the
        // screen runs in a process started with it.
        var shown = ChildProcess.Run(typeof(StartPathScreensTests), nameof(NotificationsMarkRead), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // The row's header and message, the mark-as-read action visible before the tap, and the
        // action gone after it.
        Assert.Equal("New case vote, Cy Do voted on your case C-1. / mark as read Visible / Gone", shown);
        // The first request for active notifications must carry 1 as the first value Query reads,
        // with notificationType named first.
        Assert.Equal("1", Query(_requests.First(x => x.StartsWith("GET /5/api/notificationsystem/activenotifications")), "notificationType", "take").Item1);
        // Split into at most three parts, the method, the path with its query and the body, so
        // index 2 is the whole JSON body.
        var change = _requests.Single(x => x.StartsWith("PUT /5/api/notificationsystem/notificationchangesdata")).Split(' ', 3);
        var sent = Newtonsoft.Json.Linq.JArray.Parse(change[2]).Single();
        // The change must name the same notification id that was served and carry state 3, against
        // the 1 it was served with.
        Assert.Equal(("3f1c2a10-0000-4000-8000-000000000001", 3), ((string)sent["NotificationGuid"], (int)sent["NotificationState"]));
    }

    /// <summary>
    /// The notifications opened as the account menu opens them, the row's texts, then the row
    /// tapped.
    /// </summary>
    internal static async Task<string> NotificationsMarkRead()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowNotifications();
        // Read without waiting, so the notifications screen must be in place once
        // ShowNotifications returns.
        var fragment = Shown<Nornetix.UI.Droid.Features.Notifications.NotificationsFragment>();
        await WaitFor(() => Texts(fragment.View).Contains("New case vote"));
        // Single requires exactly one mark-as-read action, one per row and so one row.
        var markAsRead = Descendants(fragment.View).Single(x => x.Id == Resource.Id.markAsReadAction);
        var before = markAsRead.Visibility;
        // The texts are taken before the tap, while the row is still unread.
        var texts = Texts(fragment.View).Where(x => x is "New case vote" or "Cy Do voted on your case C-1.");

        // Tapping the row's content is what marks it read.
        Descendants(fragment.View).Single(x => x.Id == Resource.Id.content).PerformClick();
        // The action is looked up anew on each poll rather than through the earlier markAsRead
        // reference.
        await WaitFor(() => Descendants(fragment.View).Single(x => x.Id == Resource.Id.markAsReadAction).Visibility == ViewStates.Gone);

        return $"{string.Join(", ", texts)} / mark as read {before} / {Descendants(fragment.View).Single(x => x.Id == Resource.Id.markAsReadAction).Visibility}";
    }

    [Fact]
    public async Task Registration_ABadEmail_ShowsItsErrorOnTheField_AndSendsNothing()
    {
        // Hosted in this test's own process, with no child process or BaseUrl.
        var fragment = new CreateAccountFragment();
        Host(fragment);
        // The form is made once its options are loaded, on the pool.
        await WaitFor(() => Descendants(fragment.View).OfType<Button>().Any(x => x.Text == "Cancel"));
        // The email field is found by its hint, not by an id.
        var email = Descendants(fragment.View).OfType<EditText>().Single(x => x.Hint == "Email");
        _requests.Clear();

        // An invalid address, so the form's check fails before any request is made.
        email.Text = "not-an-email";
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Create Account").PerformClick();

        var row = (ViewGroup)email.Parent;
        // The error label is the second child of the row that holds the field.
        var error = (TextView)row.GetChildAt(1);
        Assert.Equal((ViewStates.Visible, "'Email' is not a valid email address."), (error.Visibility, error.Text));
        // The view model still keeps the address as typed, even though it is invalid.
        Assert.Equal("not-an-email", fragment.ViewModel.Email);
        // No request may reach the account path on the listener.
        Assert.DoesNotContain(_host.Seen, x => x.Contains("/2/api/account"));
    }

    [Fact]
    public void SmartLearningDashboard_TheLandingOfAMemberWithSmartLearning_ShowsTheModesPanels()
    {
        // Counts for two modes: cards 3 of 8 done and questions 1 of 5 done.
        _routes["GET /5/api/userdashboard"] = "{\"Cards\":{\"ScheduledActivitiesCount\":8,\"CompletedActivitiesCount\":3},\"Questions\":{\"ScheduledActivitiesCount\":5,\"CompletedActivitiesCount\":1}}";
        var respond = _host.Respond;
        // Membership with smart learning both allowed and enabled; every other path falls through
        // to the previous responder.
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/membership"
            ? (200, "{\"Permissions\":[],\"Properties\":{\"SmartLearning\":{\"Allowed\":true,\"Enabled\":true}}}")
            : respond(request, body);

        var shown = ChildProcess.Run(typeof(StartPathScreensTests), nameof(SmartLearningLanding), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // The due counts are the scheduled minus the completed: cards 8 - 3 = 5 due and questions
        // 5 - 1 = 4 due.
        Assert.Equal("Combined: Learn & Reinforce (8) | 3 of 8 done, 5 due | View | Take | Learn & Reinforce (5) | 1 of 5 done, 4 due | View | Take", shown);
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/userdashboard"));
    }

    /// <summary>
    /// The landing page a member with smart learning gets, once its dashboard is loaded: the mode
    /// chosen and its panels.
    /// </summary>
    internal static Task<string> SmartLearningLanding() => MediaScreensTests.OnMainThread(async () =>
    {
        // Runs inside MediaScreensTests.OnMainThread, and the landing resolution's action is
        // called like the startup one.
        await SignInToSite();
        (await NavigationServiceExtensions.ResolveLandingPageNavigation())(ObjectFactory.Instance.Get<INavigationService>());
        var dashboard = Shown<Nornetix.UI.Droid.Features.SmartLearning.UserDashboardFragment>();
        // Waits both for the model to report loaded and for a Take button's text to appear.
        await WaitFor(() => dashboard.ViewModel.IsLoaded && Texts(dashboard.View).Contains("Take"));

        // The mode choices are radio buttons, and the checked one names the mode.
        var modes = Descendants(dashboard.View).OfType<RadioButton>().ToList();
        // Panels are every text after the last mode's label; for example, after the last mode, the
        // cards' heading comes first.
        var panels = Texts(dashboard.View).SkipWhile(x => x != modes.Last().Text).Skip(1);
        return $"{modes.Single(x => x.Checked).Text}: {string.Join(" | ", panels)}";
    });

    [Fact]
    public async Task FeatureNotAvailable_ShowsItsMessage_AndOkClosesItsScreen()
    {
        // The universal host activity reads the model and fragment types to show from this intent.
        var intent = new Intent().SetModelType(typeof(Nornetix.Core.Presentation.Topics.FeatureNotAvailableModel))
            .SetFragmentType(typeof(Nornetix.UI.Droid.Fragments.Topics.FeatureNotAvailableFragment));
        // Launched in this process; kept in _activities alongside the host's other activities.
        var activity = (FragmentActivity)Instrumentation.Current.Launch(typeof(UniversalFragmentHostActivity), intent);
        _activities.Add(activity);
        // Single requires the host to hold exactly one fragment, the notice.
        var notice = activity.SupportFragmentManager.Fragments.Single();

        // Texts may include nulls, so the prefix check uses ?. with == true.
        Assert.Contains("This feature available in online version only.", Texts(notice.View).Single(x => x?.StartsWith("You are in offline mode.") == true));
        Descendants(notice.View).OfType<Button>().Single(x => x.Text == "Ok").PerformClick();
        // Ok must finish the hosting activity.
        await WaitFor(() => activity.IsFinishing);

        Assert.True(activity.IsFinishing);
    }
    [Fact]
    public void NotificationSettings_AChannelTurnedOff_SendsItsState_AndShowsOffOnReopening()
    {
        // The listener keeps the channel's state sent, as the server does.
        var enabled = "true";
        // The earlier responder is kept so every request still goes through it first.
        var respond = _host.Respond;
        _host.Respond = (request, body) =>
        {
            var recorded = respond(request, body);
            // TrimEnd('/') lets the path match with or without a trailing slash. A JSON false read
            // as a string is "False", which maps to "false" here.
            if (request.Url.AbsolutePath.TrimEnd('/') == "/5/api/notificationsystem/changesubscribestate")
                enabled = (string)Newtonsoft.Json.Linq.JObject.Parse(body)["Enabled"] == "False" ? "false" : "true";
            // The sources' info is served from the last state sent, so reopening shows it.
            return request.Url.AbsolutePath == "/5/api/notificationsystem/notificationsourcesinfo"
                ? (200, Channels(enabled))
                : recorded;
        };

        var shown = ChildProcess.Run(typeof(StartPathScreensTests), nameof(NotificationSettingTurnedOff), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("Votes on my cases: on / off after reopening", shown);
        // The posted change must name channel 10 with Enabled false.
        var sent = Newtonsoft.Json.Linq.JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/notificationsystem/changesubscribestate")).Split(' ', 3)[2]);
        Assert.Equal((10, false), ((int)sent["NotificationsChannelId"], (bool)sent["Enabled"]));
    }

    /// <summary>
    /// The notifications' settings opened from the notifications' Settings button, the channel's
    /// switch tapped, then the screen closed and the settings opened again.
    /// </summary>
    internal static async Task<string> NotificationSettingTurnedOff()
    {
        var (notifications, settings) = await OpenNotificationSettings();
        // The settings screen holds exactly one switch, the single channel's.
        var toggle = Descendants(settings.View).OfType<AndroidX.AppCompat.Widget.SwitchCompat>().Single();
        var before = toggle.Checked;
        toggle.PerformClick();
        // The change is sent on the pool; the person reopens the screen once the server holds it.
        var service = ObjectFactory.Instance.Get<Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemService.Interface.INotificationSystemService>();
        // Polls the app's own service, blocking on Result, until the listener reports the channel
        // off.
        await WaitFor(() => !service.GetNotificationSourcesInfoAsync(CancellationToken.None).Result.Single().SourceChannelsInfo.Single().Enabled);

        // Back closes the settings, returning to the notifications screen.
        settings.Activity.OnBackPressed();
        Descendants(notifications.View).OfType<Button>().Single(x => x.Text == "Settings").PerformClick();
        var reopened = Shown<Nornetix.UI.Droid.Features.Notifications.NotificationsSettingsFragment>();
        // The wait requires a settings instance other than the first one, showing the channel.
        await WaitFor(() => reopened != settings && Texts(reopened.View).Contains("Votes on my cases"));
        var after = Descendants(reopened.View).OfType<AndroidX.AppCompat.Widget.SwitchCompat>().Single().Checked;
        return $"Votes on my cases: {(before ? "on" : "off")} / {(after ? "on" : "off")} after reopening";
    }

    [Fact]
    public void NotificationSettings_AChannelChangeTheServerRefuses_ShowsItsError()
    {
        // The notifications' list is empty, so the only message shown is the refused change's.
        _routes["GET /5/api/notificationsystem/activenotifications"] = "{\"Total\":0,\"Items\":[]}";
        // Each request still passes through the earlier responder before the path is matched.
        var respond = _host.Respond;
        // The sources' info is served with the channel on, and every change is refused with a 500.
        _host.Respond = (request, body) => (respond(request, body), request.Url.AbsolutePath.TrimEnd('/')) switch
        {
            (_, "/5/api/notificationsystem/notificationsourcesinfo") => (200, Channels("true")),
            (_, "/5/api/notificationsystem/changesubscribestate") => (500, "null"),
            (var recorded, _) => recorded,
        };

        // The refused change's message is what the scenario returns.
        var shown = ChildProcess.Run(typeof(StartPathScreensTests), nameof(NotificationSettingRefused), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // The app's message for a refused request shows, over the settings.
        Assert.NotEmpty(shown);
    }

    /// <summary>
    /// The channel's switch tapped, then the message the app shows once the server refuses it.
    /// </summary>
    internal static async Task<string> NotificationSettingRefused()
    {
        var (_, settings) = await OpenNotificationSettings();
        // Tapping the only switch sends a change that the listener refuses.
        Descendants(settings.View).OfType<AndroidX.AppCompat.Widget.SwitchCompat>().Single().PerformClick();
        // The last AlertDialog among the window manager's windows, or null while none is shown.
        AndroidX.AppCompat.App.AlertDialog Alert() => WindowManagerGlobal.Instance.Windows.OfType<AndroidX.AppCompat.App.AlertDialog>().LastOrDefault();
        await WaitFor(() => Alert() != null);
        return Alert().Message;
    }

    /// <summary>
    /// One source with channel 10. enabled is placed into the JSON unquoted, so it must be the
    /// literal "true" or "false".
    /// </summary>
    private static string Channels(string enabled) =>
        "[{\"Name\":\"Cases\",\"SourceChannelsInfo\":[{\"NotificationChannelId\":10,\"DisplayName\":\"Votes on my cases\",\"Enabled\":" + enabled + "}]}]";

    /// <summary>
    /// The notifications' settings opened from the notifications' Settings button, once they show
    /// the channel.
    /// </summary>
    private static async Task<(Fragment, Fragment)> OpenNotificationSettings()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowNotifications();
        // Read without waiting before its Settings button is tapped.
        var notifications = Shown<Nornetix.UI.Droid.Features.Notifications.NotificationsFragment>();
        Descendants(notifications.View).OfType<Button>().Single(x => x.Text == "Settings").PerformClick();
        // The settings screen is read straight after the tap and only then awaited for its
        // channel.
        var settings = Shown<Nornetix.UI.Droid.Features.Notifications.NotificationsSettingsFragment>();
        await WaitFor(() => Texts(settings.View).Contains("Votes on my cases"));
        return (notifications, settings);
    }

    [Fact]
    public void Search_TwoKeywords_ShowTheirOwnResults_AndAResultOpensItsPage()
    {
        var respond = _host.Respond;
        // Routes on the path and the search query value. The general search is answered empty, and
        // each keyword gets one hit.
        _host.Respond = (request, body) =>
        {
            var recorded = respond(request, body);
            return (request.Url.AbsolutePath, request.QueryString["search"]) switch
            {
                ("/5/api/search", _) => (200, "{\"Total\":0,\"Items\":[]}"),
                ("/5/api/keywordsearch", "acl") => (200, Hits("{\"Type\":\"Topic\",\"Id\":\"t1\",\"Title\":\"ACL\",\"TopicHit\":{\"TopicId\":1,\"Title\":\"ACL\",\"Images\":[]}}")),
                ("/5/api/keywordsearch", "ankle") => (200, Hits("{\"Type\":\"Post\",\"Id\":\"102\",\"Title\":\"Early weight bearing\",\"ArticleHit\":{\"Id\":\"102\",\"Title\":\"Early weight bearing\"}}")),
                ("/api/articles/102", _) => (200, "{\"Id\":102,\"Title\":\"Early weight bearing\"}"),
                _ => recorded,
            };
        };

        var shown = ChildProcess.Run(typeof(StartPathScreensTests), nameof(SearchTwoKeywords), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // Each keyword's titles, then the type of the page the hit opens.
        Assert.Equal("acl: ACL / ankle: Early weight bearing / ArticleViewFragment", shown);
        // Distinct keeps the first-seen order, so acl must be searched before ankle.
        Assert.Equal(new[] { "acl", "ankle" }, _requests.Where(x => x.StartsWith("GET /5/api/keywordsearch")).Select(x => Query(x, "search", "take").Item1).Distinct());
    }

    /// <summary>
    /// Wraps one hit into a search response whose totals are 1.
    /// </summary>
    private static string Hits(string hit) =>
        "{\"SearchHits\":{\"Total\":1,\"Items\":[" + hit + "]},\"ResultsMap\":{},\"TotalResultsCount\":1,\"SortFiltersForResult\":[]}";

    /// <summary>
    /// The home dashboard's search button, a keyword typed in its dialog and the keyboard's search
    /// key (the keyword search's screen), then a second keyword typed there with Done, and its
    /// result tapped.
    /// </summary>
    internal static async Task<string> SearchTwoKeywords()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowHomeDashboard();
        var home = Shown<ActivityFragment>();
        home.Activity.FindViewById(Resource.Id.toolbar_search).PerformClick();
        // The search dialog is found among the window manager's windows; exactly one must be open.
        var dialog = WindowManagerGlobal.Instance.Windows.OfType<Nornetix.UI.Droid.Features.Search.SearchDialog>().Single();
        var input = dialog.FindViewById<EditText>(Resource.Id.searchInput);
        input.Text = "acl";
        // The keyboard's search action submits the keyword and opens the keyword search.
        input.OnEditorAction(Android.Views.InputMethods.ImeAction.Search);
        await WaitFor(() => Shown<Nornetix.UI.Droid.Features.Search.KeywordSearch.KeywordSearchFragment>() != null);
        var search = Shown<Nornetix.UI.Droid.Features.Search.KeywordSearch.KeywordSearchFragment>();
        var results = search.View.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.KeywordSearchResultList);
        // The list's first row is the filters' panel; each hit's row starts with its title.
        IEnumerable<View> HitRows() => results.Children().Skip(1);
        // Each hit row's first non-empty text is its title; rows are joined with ", ".
        string Titles() => string.Join(", ", HitRows().Select(x => Texts(x).First(y => !string.IsNullOrEmpty(y))));
        var shown = new List<string>();
        await WaitFor(() => Titles() == "ACL");
        shown.Add($"acl: {Titles()}");
        var query = search.View.FindViewById<EditText>(Resource.Id.NewSearchQuery);
        query.Text = "ankle";
        // Done submits the second keyword on the same search screen.
        query.OnEditorAction(Android.Views.InputMethods.ImeAction.Done);
        await WaitFor(() => Titles() == "Early weight bearing");
        shown.Add($"ankle: {Titles()}");

        // Exactly one hit row must remain to be tapped.
        HitRows().Single().PerformClick();
        await WaitFor(() => Shown<Nornetix.UI.Droid.Features.Articles.ArticleViewFragment>() != null);
        return $"{string.Join(" / ", shown)} / {Shown<Nornetix.UI.Droid.Features.Articles.ArticleViewFragment>().GetType().Name}";
    }

    [Fact]
    public void ChangeSite_ASiteOtherThanTheFirst_OpensItsHomeWithItsFeed()
    {
        // Site 2's specification, membership and feed, served so the switch can complete.
        _routes["GET /2/api/specification"] = "{\"Specialties\":[]}";
        _routes["GET /2/api/membership"] = "{\"Permissions\":[]}";
        // The same feed, but with its title changed to tell site 2's feed from site 5's.
        _routes["GET /2/api/activity/advanced"] = Feed.Replace("ACL repair", "Hip arthroscopy");

        var shown = ChildProcess.Run(typeof(StartPathScreensTests), nameof(ChangeSiteToOrtho), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // The dialog's type, the new site id and the home screen showing site 2's feed.
        Assert.Equal("SelectSiteDialogFragment: ORTHO / site 2 / ActivityFragment: Hip arthroscopy", shown);
        // The feed must have been asked for under site 2's prefix.
        Assert.Contains(_host.Seen, x => x.StartsWith("GET /2/api/activity/advanced"));
    }

    /// <summary>
    /// Signed in to site 5, the site choice opened as the side menu's Change site opens it, then
    /// ORTHO tapped.
    /// </summary>
    internal static async Task<string> ChangeSiteToOrtho()
    {
        await SignInToSite();
        // The site choice opens as a dialog fragment here, rather than as a start page.
        ObjectFactory.Instance.Get<INavigationService>().ShowSelectSiteDialog();
        var choice = Shown<SelectSiteDialogFragment>();
        var list = choice.View.FindViewById<ListView>(Resource.Id.select_site_list);
        // The ORTHO row's position among the site names.
        var site = Rows(list, Resource.Id.site_name).ToList().IndexOf("ORTHO");
        list.PerformItemClick(null, site, site);
        // The pattern { } home binds a shown home fragment only when it is not null.
        await WaitFor(() => Shown<ActivityFragment>() is { } home && Texts(home.View).Contains("Hip arthroscopy"));
        // The session's site id must now be 2.
        return $"{choice.GetType().Name}: ORTHO / site {App.Session.Site.SiteId} / {Shown<ActivityFragment>().GetType().Name}: Hip arthroscopy";
    }
}
