/*
 * Opens real screens on the Android test host against a local listener and checks what they show
 * and which site requests they send. The base class's constructor signs out and installs a
 * responder. That responder records site-5 API calls, answers sign-in, user, specification,
 * membership and case-posting requests with fixed JSON, looks the rest up in _routes, and
 * otherwise answers "null". The constructor then installs a container with device services stubbed
 * into both factories and signs in to site 5. A test opens its screen in-process through Open or
 * Host, or runs a static scenario through ChildProcess.Run and compares the one-line summary it
 * returns. Dispose destroys the launched activities and restores the saved factory, so every test
 * in the collection starts from the same state.
 */
using System.Globalization;
using System.Reactive.Disposables;
using System.Web;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.RemoteNotification;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.ApplicationInfo;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Groups;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.Core.Presentation.Messages.Chat;
using Nornetix.Core.Presentation.Sponsors;
using Nornetix.Core.Serialization;
using Nornetix.CrossCutting;
using Nornetix.Inject;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Activities.Cases;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.CME;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Events.Attendees;
using Nornetix.UI.Droid.Features.LearningGoals;
using Nornetix.UI.Droid.Features.Messages.MessageControls;
using Nornetix.UI.Droid.Features.Sponsors;
using SimpleInjector;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// How the screen tests host 001's screens on the Android stand-in, signed in to site 5: each
/// screen's view model comes from the app's composition root (011) with the navigation recorded and
/// the API aimed at AppHost's listener, which records the site's requests with their queries and
/// bodies.
/// </summary>
public abstract class ScreenJobsHost : IDisposable
{
    /// <summary>
    /// The fixture shared by the "App" collection; its Respond is replaced here, and some tests
    /// wrap it again.
    /// </summary>
    protected readonly AppHost _host;
    /// <summary>
    /// The factory that was active before this test, put back by Dispose so later tests don't
    /// resolve from this test's container.
    /// </summary>
    protected readonly IObjectFactory _saved;
    /// <summary>
    /// Keyed "METHOD path" with no query, e.g. "GET /5/api/groups/42/cases"; the value is returned
    /// as a 200 body. The responder reads it on every request, so tests fill it before opening a
    /// screen.
    /// </summary>
    protected readonly Dictionary<string, string> _routes = new Dictionary<string, string>();
    /// <summary>
    /// Concurrent because the listener's loop enqueues on its own thread while a test reads. Each
    /// entry is "METHOD path?query body", trimmed so a bodyless GET ends at its query.
    /// </summary>
    protected readonly System.Collections.Concurrent.ConcurrentQueue<string> _requests = new();
    protected readonly Recorder<INavigationService> _navigation = Recorder<INavigationService>.Create();
    protected readonly List<Activity> _activities = new List<Activity>();

    protected ScreenJobsHost(AppHost host)
    {
        _host = host;
        // Signing out first means the sign-in below starts with no tokens left by an earlier test.
        App.Session.Logout().Wait();
        _host.Respond = (request, body) =>
        {
            var path = request.Url.AbsolutePath;
            // Leaving out the specification, membership and passpeak calls keeps _requests to the
            // screen's own requests, which is what Assert.Single and First below rely on.
            if (path.StartsWith("/5/api/") && path != "/5/api/specification" && path != "/5/api/membership" && !path.StartsWith("/5/api/passpeak"))
            {
                _requests.Enqueue($"{request.HttpMethod} {path}{request.Url.Query} {body}".TrimEnd());
            }

            // The fixed answers come before the _routes lookup, so a route can never replace them.
            // For example, "POST /5/api/cases" always yields Id 42, which is why the post-new-case
            // test expects "/5/api/cases/42/step5".
            return (request.HttpMethod, path) switch
            {
                (_, "/token") => (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}"),
                (_, "/2/api/users/u7") => (200, "{\"Id\":\"u7\",\"FirstName\":\"Ann\",\"LastName\":\"Lee\"}"),
                (_, "/5/api/specification") => (200, "{\"Specialties\":[]}"),
                (_, "/5/api/membership") => (200, "{\"Permissions\":[]}"),
                ("POST", "/5/api/cases") => (200, "{\"Id\":42,\"Guid\":\"g42\",\"Procedures\":[]}"),
                _ when _routes.TryGetValue($"{request.HttpMethod} {path}", out var json) => (200, json),
                _ => (200, "null"),
            };
        };
        // Invariant culture keeps the texts and numbers the assertions compare from depending on
        // the machine's locale.
        Localizer.LocaleResolver = new LocaleResolver(CultureInfo.InvariantCulture);
        _saved = ObjectFactory.Instance;
        var screens = SimpleInjectorObjectFactoryBuilder.BuildFactory(container =>
        {
            // With overriding allowed, registering a type again replaces the earlier registration
            // instead of throwing.
            container.Options.AllowOverridingRegistrations = true;
            // These services get do-nothing instances, so no alert, toast, document, device or
            // media call reaches the platform.
            foreach (var type in new[] { typeof(IAlertPresenter), typeof(IToasts), typeof(IRemoteDocuments), typeof(IHttpMessageHandlerFactory), typeof(IDevice), typeof(Nornetix.Core.Presentation.Media.IMediaPlayer) })
                container.RegisterInstance(type, CompositionRootTests.Nothing.For(type));
            // Navigation from screens opened in this process lands in the recorder, so a tap shows
            // up as a method name in _navigation.Calls.
            container.RegisterInstance((INavigationService)(object)_navigation);
            // Storage, repository, API and auth are AppHost's own instances, so the container and
            // App.Session share one signed-in state.
            container.RegisterInstance(_host.Get<ISecureStorage>());
            container.RegisterInstance(_host.Get<IRepository>());
            container.RegisterInstance(_host.Get<IApiService>());
            container.RegisterInstance(_host.Get<IAuthService>());
            // The feature services' client, as the app builds it, aimed at the listener.
            container.RegisterInstance<Nornetix.Core.HttpServices.Tools.IClient>(new Client(_host.BaseUrl)
            {
                Authenticator = new Authenticator(_host.Get<IAuthService>(), _host.Get<ApiTokensStorage>()),
            });
            container.Register<IAppInfoService, DefaultAppInfoService>(Lifestyle.Singleton);
            container.Register<IFileUploadService, DisabledFileUploadService>(Lifestyle.Singleton);
            // Analytics as the app's start registers them, with no engine sending anywhere.
            container.Register<IEngine>(() => new CompositeEngine(), Lifestyle.Singleton);
        });
        // Both factories must point at the new container before the sign-in below, so the session
        // and every view model resolve from it.
        ObjectFactory.Instance = screens;
        ViewModelFactory.Init(screens);
        App.Session.Login(new Credentials { Username = "ann", Password = "secret" }).Wait();
        // Site "5" matches the "/5/api/" prefix the responder records and answers.
        App.Session.SetSite("5").Wait();
    }

    public void Dispose()
    {
        // Activities are destroyed while this test's container is still installed. Signing out and
        // calling Renew afterwards leaves App.Session reloaded from empty storage for the next
        // test.
        foreach (var activity in _activities)
            Instrumentation.Current.CallActivityOnDestroy(activity);
        ObjectFactory.Instance = _saved;
        ViewModelFactory.Init(_saved);
        App.Session.Logout().Wait();
        App.Session.Renew();
    }

    /// <summary>
    /// The static scenarios run by ChildProcess.Run call this with the same credentials and site as
    /// the constructor.
    /// </summary>
    protected static async Task SignInToSite()
    {
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });
        await App.Session.SetSite("5");
    }

    /// <summary>
    /// The device's part when a screen has finished: its activity is destroyed and the one below
    /// comes back to the front.
    /// </summary>
    protected static void EndAndReturn(Activity ended, Activity below)
    {
        var instrumentation = Instrumentation.Current;
        // Android's order: the ended activity pauses, stops and is destroyed before the one below
        // restarts, starts and resumes.
        instrumentation.CallActivityOnPause(ended);
        instrumentation.CallActivityOnStop(ended);
        instrumentation.CallActivityOnDestroy(ended);
        instrumentation.CallActivityOnRestart(below);
        instrumentation.CallActivityOnStart(below);
        instrumentation.CallActivityOnResume(below);
    }

    protected void Host(Fragment fragment)
    {
        // A bare FragmentActivity with an empty intent hosts the fragment in the content view. It
        // is recorded so Dispose destroys it, and tests then WaitFor the fragment's view to fill.
        var activity = (FragmentActivity)Instrumentation.Current.Launch(typeof(FragmentActivity), new Intent());
        _activities.Add(activity);
        activity.SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();
    }

    protected static (string, string) Query(string request, string first, string second)
    {
        // Field 1 of a recorded request is the path with its query; the throwaway scheme and host
        // make it an absolute Uri. For example, "GET /5/api/cases?speciality=9&order=Recent" gives
        // ("9", "Recent"), and a missing key gives null.
        var query = HttpUtility.ParseQueryString(new Uri("http://h" + request.Split(' ')[1]).Query);
        return (query[first], query[second]);
    }

    /// <summary>
    /// With no adapter yet the result is empty, so a WaitFor on its length stays false until a load
    /// sets one.
    /// </summary>
    protected static string[] Rows(ListView list, params int[] ids) =>
        list.Adapter is { } adapter
            ? Rows(adapter, list, ids)
            : Array.Empty<string>();

    /// <summary>
    /// Each row is built fresh by GetView with no view to reuse. The texts of the given ids are
    /// joined by spaces, e.g. "C-1 Which graft? 3".
    /// </summary>
    protected static string[] Rows(IListAdapter adapter, ListView list, int[] ids) =>
        Enumerable.Range(0, adapter.Count)
            .Select(i => adapter.GetView(i, null, list))
            .Select(row => string.Join(" ", ids.Select(id => row.FindViewById<TextView>(id).Text)))
            .ToArray();

    /// <summary>
    /// Depth-first and pre-order, starting with the view itself.
    /// </summary>
    protected static IEnumerable<View> Descendants(View view) =>
        new[] { view }.Concat(view is ViewGroup group ? group.Children().SelectMany(Descendants) : Enumerable.Empty<View>());

    protected static List<string> Texts(View view) => Descendants(view).OfType<TextView>().Select(x => x.Text).ToList();
}

/// <summary>
/// 001's dashboards, sponsor, post-new-case and message attachment screens on the Android
/// stand-in, signed in to site 5: each screen's view model comes from the app's composition root
/// (011) with the navigation recorded and the API aimed at AppHost's listener, which records the
/// site's requests with their queries.
/// </summary>
[Collection("App")]
public class ScreenJobsTests : ScreenJobsHost
{
    public ScreenJobsTests(AppHost host) : base(host)
    {
    }

    [Fact]
    public void CasesDashboard_ListsTheSpecialitysRecentCases_AndThePopularSegmentReloadsThemByPopularity()
    {
        // The base responder is kept and called first, so every request is still recorded and
        // non-case requests keep their usual answers.
        var respond = _host.Respond;
        // The recent cases are two, the popular one only C-2.
        _host.Respond = (request, body) =>
        {
            var recorded = respond(request, body);
            if (request.Url.AbsolutePath != "/5/api/cases")
                return recorded;
            // The query's order value picks the answer: "Popular" gets one case, anything else
            // gets both.
            return (200, HttpUtility.ParseQueryString(request.Url.Query)["order"] == "Popular"
                ? "{\"Total\":1,\"Items\":[{\"Id\":\"c2\",\"Code\":\"C-2\",\"Question\":\"Plate or nail?\",\"ResponsesCount\":9}]}"
                : "{\"Total\":2,\"Items\":[{\"Id\":\"c1\",\"Code\":\"C-1\",\"Question\":\"Which graft?\",\"ResponsesCount\":3},{\"Id\":\"c2\",\"Code\":\"C-2\",\"Question\":\"Plate or nail?\",\"ResponsesCount\":9}]}");
        };
        // Cleared so only requests made while the dashboard runs are compared.
        _requests.Clear();

        // The cases' service builds the site's URLs from the app's host setting, so the screen runs
        // in a process started with it.
        var shown = ChildProcess.Run(typeof(ScreenJobsTests), nameof(CasesDashboard), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // The summary is the recent rows, the view model's mode after the tap, then the popular
        // rows.
        Assert.Equal("C-1 Which graft? 3 | C-2 Plate or nail? 9 / Popular / C-2 Plate or nail? 9", shown);
        var asked = _requests.Where(x => x.StartsWith("GET /5/api/cases?")).Select(x => Query(x, "speciality", "order")).ToArray();
        // Speciality 9 comes from the ObjectLink the scenario opens; Recent must be requested
        // before Popular.
        Assert.Equal(new[] { ("9", "Recent"), ("9", "Popular") }, asked);
    }

    /// <summary>
    /// The dashboard opened as the case specialities open it, its rows, then its rows after the
    /// user taps the Popular segment.
    /// </summary>
    internal static async Task<string> CasesDashboard()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().CaseDashboard(new ObjectLink("9", "Knee"));
        // The navigation launches the dashboard, and it is the only one of its kind.
        var activity = Instrumentation.Current.Activities.OfType<CasesDashboardActivity>().Single();
        var list = activity.FindViewById<ListView>(Resource.Id.dashboard_list);
        // The screen swaps its list's adapter when a load ends (here on another thread than the
        // test's), so the rows are read until they are there.
        string[] recent = null, popular = null;
        await WaitFor(() => (recent = Rows(list, Resource.Id.case_code, Resource.Id.case_question, Resource.Id.case_responses)).Length == 2);

        var segments = activity.FindViewById<RadioGroup>(Resource.Id.control_case_segement);
        ((RadioButton)segments.GetChildAt(1)).PerformClick();
        // The old two rows stay in the adapter until the new load ends, so the count is read only
        // once LoadMore has stopped running.
        await WaitFor(() => !activity.ViewModel.Cases.LoadMore.IsRunning.Value
            && (popular = Rows(list, Resource.Id.case_code, Resource.Id.case_question, Resource.Id.case_responses)).Length == 1);

        return $"{string.Join(" | ", recent)} / {activity.ViewModel.Mode} / {string.Join(" | ", popular)}";
    }

    [Fact]
    public async Task GroupCases_AsksForTheGroupsCases_AndWithNoneSaysNoCaseWasPosted()
    {
        // An empty Items list is what should bring up the not-posted message.
        _routes["GET /5/api/groups/42/cases"] = "{\"Total\":0,\"Items\":[]}";
        var activity = Open(typeof(GroupCasesActivity), typeof(GroupCasesViewModel), new ObjectLink("42", "Residents"));
        var message = activity.FindViewById<TextView>(Resource.Id.not_posted_message);

        await WaitFor(() => message.Visibility == ViewStates.Visible);

        Assert.Equal(ViewStates.Visible, message.Visibility);
        Assert.Equal(activity.Resources.GetString(Resource.String.youhavnotpostedacase), message.Text);
        // No other site-5 request is expected, so the group's cases call must be the only one
        // recorded.
        Assert.StartsWith("GET /5/api/groups/42/cases", Assert.Single(_requests));
    }

    [Fact]
    public void CmeMenu_CompletedSae_OpensTheCompletedExams_WithTheCertificateIconOnlyWhereThereIsOne()
    {
        // The second group has no HaveCertificate, so its action image is expected Gone.
        _routes["GET /5/api/cme/completed"] = "[{\"GroupName\":\"Hip course\",\"HaveCertificate\":true,\"NextStepTitle\":\"Download\"},{\"GroupName\":\"Spine course\",\"NextStepTitle\":\"Done\"}]";
        _requests.Clear();

        var shown = ChildProcess.Run(typeof(ScreenJobsTests), nameof(CompletedCme), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("CompletedCmeActivity: Hip course Download Visible | Spine course Done Gone", shown);
        // The completed groups only, not the active ones.
        Assert.StartsWith("GET /5/api/cme/completed?", Assert.Single(_requests));
    }

    /// <summary>
    /// The CME menu's completed SAE button, and the rows of the screen it opens.
    /// </summary>
    internal static async Task<string> CompletedCme()
    {
        await SignInToSite();
        var menu = Instrumentation.Current.Launch(typeof(CMEMenuActivity), new Intent());
        menu.FindViewById<Android.Widget.Button>(Resource.Id.cme_menu_completed_sae).PerformClick();
        // The button's navigation launches the new screen as the last activity.
        var activity = Instrumentation.Current.Activities.Last();
        var list = activity.FindViewById<ListView>(Resource.Id.cme_list);
        // An adapter count of 2 matches the two groups routed above; until then the adapter is
        // null or short.
        await WaitFor(() => list.Adapter?.Count == 2);

        var rows = Enumerable.Range(0, list.Adapter.Count).Select(i => list.Adapter.GetView(i, null, list)).Select(row =>
            $"{row.FindViewById<TextView>(Resource.Id.completedCmeLabel).Text} {row.FindViewById<TextView>(Resource.Id.cmeActionLabel).Text} {row.FindViewById(Resource.Id.cmeActionImage).Visibility}");
        return $"{activity.GetType().Name}: {string.Join(" | ", rows)}";
    }

    [Fact]
    public void LearningGoals_ShowsOneStepPagePerStepTheSettingsList_InTheirOrder()
    {
        // Sorting first, then the current focus; no learning scope (rigor) or reinforcement step.
        _routes["GET /5/api/learninggoals/contentsettings"] = "{\"Steps\":[3,1],\"CurrentFocus\":{\"Id\":4,\"Title\":\"Cardio plan\"},\"StudyPlans\":{},\"Customization\":{\"SortingList\":[]}}";

        var shown = ChildProcess.Run(typeof(ScreenJobsTests), nameof(LearningGoals), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("LearningGoalsOrderFragment,LearningGoalsCurrentFocusFragment / page 0", shown);
    }

    /// <summary>
    /// The learning goals screen opened as the study plan sessions open it: its pager's pages once
    /// the settings loaded, each shown as the pager moves to it, and the page showing first.
    /// </summary>
    internal static async Task<string> LearningGoals()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().Push<LearningGoalsViewModel>();
        // The view model is hosted in a FragmentActivity, launched last.
        var host = (FragmentActivity)Instrumentation.Current.Activities.Last();
        var fragment = host.SupportFragmentManager.Fragments.OfType<LearningGoalsFragment>().Single();
        await WaitFor(() => fragment.ViewModel.IsLoaded);
        await WaitFor(() => Descendants(fragment.View).OfType<AndroidX.ViewPager2.Widget.ViewPager2>().Any());

        var pager = Descendants(fragment.View).OfType<AndroidX.ViewPager2.Widget.ViewPager2>().Single();
        // Read before the loop below moves the pager.
        var first = pager.CurrentItem;
        // The pager shows its current page; the next comes as it moves.
        var pages = Enumerable.Range(0, pager.Adapter.ItemCount).Select(i =>
        {
            // Moving to each page in turn makes the pager create it. The page is then identified
            // by the child fragment whose view sits in the visible frame.
            pager.CurrentItem = i;
            return Descendants(pager).OfType<FrameLayout>().Where(frame => frame.Visibility == ViewStates.Visible)
                .Select(frame => fragment.ChildFragmentManager.Fragments.FirstOrDefault(f => f.View != null && f.View.Parent == frame))
                .Single(f => f != null).GetType().Name;
        }).ToList();
        return $"{string.Join(",", pages)} / page {first}";
    }

    [Fact]
    public async Task EventAttendees_ShowTheFirstTypesPeople_AndTheTypeTheUserPicksReloadsTheListFromItsLink()
    {
        // Event routes have no "/5" prefix, so they are not in _requests; the test checks
        // _host.Seen instead.
        _routes["GET /api/events/e1"] = "{\"Id\":\"e1\",\"Title\":\"Spine Summit\"}";
        _routes["GET /api/events/e1/attendees/types"] =
            $"[{{\"Href\":\"{_host.BaseUrl}api/events/e1/faculty\",\"Meta\":{{\"Name\":\"Faculty\"}}}},{{\"Href\":\"{_host.BaseUrl}api/events/e1/residents\",\"Meta\":{{\"Name\":\"Residents\"}}}}]";
        _routes["GET /api/events/e1/faculty"] = "{\"Total\":1,\"Items\":[{\"Id\":\"101\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\"}]}";
        _routes["GET /api/events/e1/residents"] = "{\"Total\":1,\"Items\":[{\"Id\":\"102\",\"FirstName\":\"Cy\",\"LastName\":\"Do\"}]}";
        var host = Open(typeof(UniversalFragmentHostActivity), typeof(AttendeesViewModel), new ObjectLink("e1", "Spine Summit"), typeof(AttendeesViewFragment));
        var fragment = ((FragmentActivity)host).SupportFragmentManager.Fragments.OfType<AttendeesViewFragment>().Single();

        await WaitFor(() => Texts(fragment.View).Any(x => x.Contains("Bo")));

        var selector = Descendants(fragment.View).OfType<RadioGroup>().Single();
        Assert.Equal(new[] { "Faculty", "Residents" }, Texts(selector));
        Assert.Contains(Texts(fragment.View), x => x.Contains("Bo") && x.Contains("Ek"));

        ((RadioButton)selector.GetChildAt(1)).PerformClick();
        // After the tap the list is reloaded from the residents link, so the waited-for name is
        // Cy's.
        await WaitFor(() => Texts(fragment.View).Any(x => x.Contains("Cy")));

        Assert.Equal(1, fragment.ViewModel.SelectedTypeIndex);
        Assert.Contains(Texts(fragment.View), x => x.Contains("Cy") && x.Contains("Do"));
        Assert.DoesNotContain(Texts(fragment.View), x => x.Contains("Bo"));
        Assert.Contains(_host.Seen, x => x.StartsWith("GET /api/events/e1/residents"));
    }

    [Fact]
    public async Task SponsorOverview_ShowsTheLoadedSponsorsSections_LeavingOutTheEmptyOnes()
    {
        // The empty representatives list and the missing location should leave those sections out.
        _routes["GET /5/api/sponsors/s1"] = "{\"Id\":\"s1\",\"Name\":\"Acme\",\"Description\":\"Implants since 1950\",\"ConsultingSurgeons\":[{\"Id\":\"101\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\"}],\"IndustryRepresentatives\":[]}";
        var fragment = new SponsorViewFragment();
        fragment.SetParametersReference(new ObjectLink("s1", "Acme"));
        Host(fragment);

        await WaitFor(() => Texts(fragment.View).Contains("Implants since 1950"));

        var texts = Texts(fragment.View);
        Assert.Contains("DESCRIPTION", texts);
        Assert.Contains("CONSULTING SURGEONS", texts);
        Assert.DoesNotContain("COMPANY REPRESENTATIVES", texts);
        Assert.DoesNotContain("LOCATION", texts);
        // The sponsor's request is the first one recorded, because Host only starts loading after
        // the constructor's sign-in.
        Assert.Equal("GET /5/api/sponsors/s1", _requests.First());
    }

    [Fact]
    public async Task PostNewCase_PagerFollowsTheCurrentStep_AndThePostStepsButtonPostsTheCase()
    {
        // Creating the case goes to the fixed "POST /5/api/cases" answer, so later steps are sent
        // under case 42.
        var host = Open(typeof(UniversalFragmentHostActivity), typeof(PostNewCaseViewModel), PostNewCaseViewModel.Parameters.NewCase, typeof(PostNewCaseFragment));
        var fragment = ((FragmentActivity)host).SupportFragmentManager.Fragments.OfType<PostNewCaseFragment>().Single();
        var screen = fragment.ViewModel;
        var pager = Descendants(fragment.View).OfType<AndroidX.ViewPager2.Widget.ViewPager2>().Single();
        var patient = screen.PatientInfo;
        patient.SetAgeWay = PatientInfoViewModel.WayToSetAge.Direct;
        patient.Diagnosis.Set("Knee pain");
        patient.ChiefComplaint.Set("Swelling");
        patient.Age.Set("40");

        screen.Set(screen.Post);
        // The pager should follow the view model's step, whose position is its index in Steps.
        var postPage = screen.Steps.ToList().IndexOf(screen.Post);
        await WaitFor(() => pager.CurrentItem == postPage);

        Assert.Equal(postPage, pager.CurrentItem);
        var post = fragment.ChildFragmentManager.Fragments.OfType<PostFragment>().Single();
        screen.Post.Author.Set(PostViewModel.PostAuthor.Anonymous);
        // The step's first button is its main action: post.
        Descendants(post.View).OfType<AppCompatButton>().First().PerformClick();
        // Posting is asynchronous, so the test waits until the listener has recorded the step-5
        // call.
        await WaitFor(() => _requests.Any(x => x.Contains("/step5")));

        // A limit of 3 keeps the JSON body whole even when it contains spaces.
        var step5 = _requests.Single(x => x.Contains("/step5")).Split(' ', 3);
        Assert.Equal(("POST", "/5/api/cases/42/step5"), (step5[0], step5[1]));
        Assert.True((bool)JObject.Parse(step5[2])["IsAnonymous"]);
    }

    [Fact]
    public void MessageAttachments_ShowAFileByItsNameAndAnImageAsAPicture_AndTheCaseCardOpensItsCase()
    {
        var view = new ThreadItemAttachmentView(Android.App.Application.Context);
        // The attachment view takes its actions directly, with the recorder for navigation and a
        // do-nothing document service.
        view.SetActions(new CommentActions((INavigationService)(object)_navigation, (IRemoteDocuments)CompositionRootTests.Nothing.For(typeof(IRemoteDocuments))));

        view.Set(new AttachmentsSet
        {
            CommentAttachments = new List<CommentAttachment>
            {
                new CommentAttachment { AttachmentType = 1, AttachmentUrl = "http://127.0.0.1/files/report.pdf" },
                new CommentAttachment { AttachmentType = 2, AttachmentUrl = "http://127.0.0.1/files/xray.png" },
            },
            CommentCases = new List<CaseBrief> { new CaseBrief { Id = "c5", Code = "C-5", Question = "Which graft?" } },
        }, new CompositeDisposable());

        // Children come in order: the two attachments, then the case card.
        var rows = view.Children().ToList();
        Assert.Equal(3, rows.Count);
        Assert.Equal("report.pdf", ((TextView)rows[0]).Text);
        Assert.IsAssignableFrom<ImageView>(rows[1]);
        Assert.Contains("Which graft?", Texts(rows[2]));

        ((ViewGroup)rows[2]).GetChildAt(0).PerformClick();

        Assert.Equal(new[] { "Push" }, _navigation.Calls);
    }

    /// <summary>
    /// Starts the activity as the app's navigation does: the intent names the view model and
    /// carries its serialized parameters.
    /// </summary>
    private Activity Open(Type activityType, Type modelType, object parameters, Type fragmentType = null)
    {
        // The parameters are serialized with the app's serializer, so the activity reads them back
        // as real navigation would write them.
        var intent = new Intent().SetModelType(modelType).SetParameters(Serializer.Current.Serialize(parameters));
        if (fragmentType != null)
            intent.SetFragmentType(fragmentType);
        var activity = Instrumentation.Current.Launch(activityType, intent);
        _activities.Add(activity);
        return activity;
    }
}
