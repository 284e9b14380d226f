/*
 * Drives the Android video, podcast, study plan day and smart-learning dashboard screens through
 * the app's own navigation, one scenario per child process, and turns what each screen showed into
 * a single string. A [Fact] fills _routes with JSON replies keyed by method and path, clears
 * _requests, and calls RunChild with the name of a static scenario. That scenario runs on the main
 * thread: it signs in, navigates, waits with WaitFor on view and view-model state, acts as a user
 * would and returns its findings. The [Fact] then compares the string and inspects the request
 * bodies the listener logged. Some tests wrap _host.Respond so a route changes when a given POST
 * arrives, which lets screens that read data again show new values.
 */
using Android.App;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Features.Podcasts;
using Nornetix.UI.Droid.Features.SmartLearning;
using Nornetix.UI.Droid.Features.StudyPlans;
using Nornetix.UI.Droid.Features.Videos;
using Nornetix.UI.Droid.Fragments.Case.Polls;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// 001's video, podcast, study plan day and smart-learning dashboard screens, opened as the app's
/// navigation opens them, in a process started with the app's host setting (the services build the
/// site's URLs from it), against ScreenJobsHost's listener.
/// </summary>
[Collection("App")]
public class LearningContentTests : ScreenJobsHost
{
    /// <summary>
    /// This dashboard reply has 2 activities scheduled, none done, and 6 of 30 minutes spent.
    /// {base} is replaced with the host's URL so the smart test's start link points back at the
    /// listener, and tests swap substrings to play the server after a change.
    /// </summary>
    private const string Dashboard = "{\"Learning\":{\"ScheduledActivitiesCount\":2,\"CompletedActivitiesCount\":0,\"ScheduledQuestionsCount\":2," +
        "\"SmartTestStartLink\":{\"Href\":\"{base}5/api/tests/SL-1/start\"}},\"GeneticSessions\":{\"Statistics\":{\"TargetTime\":\"00:30:00\",\"TimeSpent\":\"00:06:00\"}}}";

    public LearningContentTests(AppHost host) : base(host)
    {
        // The earlier Respond is kept and called for every other path, so this only adds the
        // membership reply.
        var respond = _host.Respond;
        // The member has smart learning, so the landing is its dashboard.
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/membership"
            ? (200, "{\"Permissions\":[],\"Properties\":{\"SmartLearning\":{\"Allowed\":true,\"Enabled\":true}}}")
            : respond(request, body);
        // Both the day's Take and the dashboard's Take post here, so any scenario can reach the
        // test-run screen.
        _routes["POST /5/api/tests/SL-1/start"] = "{\"TestCode\":\"SL-1\",\"TestName\":\"Smart test\",\"Questions\":[],\"Answers\":[]}";
    }

    /// <summary>
    /// Runs the named static scenario in a separate process with network access, passing BaseUrl so
    /// the app's services build their URLs against this listener.
    /// </summary>
    private string RunChild(string scenario) =>
        ChildProcess.Run(typeof(LearningContentTests), scenario, network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

    /// <summary>
    /// Searches only the front activity's direct fragments and takes the last match; nested
    /// fragments need Within.
    /// </summary>
    private static T Top<T>() where T : Fragment =>
        ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.OfType<T>().LastOrDefault();

    /// <summary>
    /// Depth-first: each fragment comes just before its descendants, recursing through child
    /// managers, so LastOrDefault in Within picks the latest or deepest match.
    /// </summary>
    private static IEnumerable<Fragment> All(FragmentManager manager) =>
        manager.Fragments.SelectMany(x => All(x.ChildFragmentManager).Prepend(x));

    private static T Within<T>() where T : Fragment =>
        All(((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager).OfType<T>().LastOrDefault();

    /// <summary>
    /// Returns the last button with exactly this text, or null while none exists, which WaitFor
    /// treats as not ready yet.
    /// </summary>
    private static Button ButtonOf(Android.Views.View view, string text) =>
        Descendants(view).OfType<Button>().LastOrDefault(x => x.Text == text);

    [Fact]
    public void Video_ItsPollVotedInThePollsTab_SendsTheVote_AndTheTabCountsTheResponses()
    {
        // One unvoted poll is linked. Before the vote the Polls tab shows VOTE, and after it shows
        // 5, the Total in the voting reply.
        _routes["GET /5/api/videos/301"] = "{\"Id\":\"301\",\"Title\":\"Knee portals\",\"CommentsCount\":0,\"LinkedPolls\":[{\"Id\":\"p9\",\"Voted\":false,\"Responses\":4}]," +
            "\"Content\":{\"EmbeddedUrl\":\"https://video.example.com/embed/301\"}}";
        _routes["GET /5/api/content/Video/301/userattributes"] = "{\"Progress\":20,\"IsTagged\":true}";
        _routes["GET /5/api/poll/p9"] = "{\"Id\":\"p9\",\"Definition\":{\"Question\":\"Portal?\",\"Options\":[{\"Id\":1,\"Text\":\"Lateral\"},{\"Id\":2,\"Text\":\"Medial\"}]},\"Voted\":false}";
        _routes["POST /5/api/poll/p9/voting"] = "{\"PollId\":\"p9\",\"Votes\":[{\"OptionId\":1,\"Count\":4,\"Total\":5},{\"OptionId\":2,\"Count\":1,\"Total\":5}]}";
        _requests.Clear();

        var shown = RunChild(nameof(VideoPollVote));

        Assert.Equal("20% tagged True / VOTE / Portal? / 5", shown);
        // Logged requests read "method path-and-query body", so splitting into three parts keeps
        // the JSON body whole in the last part; option 2 is the one the scenario selected.
        var vote = _requests.Single(x => x.StartsWith("POST /5/api/poll/p9/voting")).Split(' ', 3);
        Assert.Equal(2, (int)JObject.Parse(vote[2])["OptionId"]);
    }

    /// <summary>
    /// A video's self progress and tag once loaded, its Polls tab's count, the poll its tab shows,
    /// answered and voted as its answer row and vote button do, then the tab's count.
    /// </summary>
    internal static Task<string> VideoPollVote() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowVideo(new ObjectLink("301", "Knee portals"));
        VideoFragment video = null;
        // Waiting for both the resumed state and a loaded Video keeps the views from being read
        // before the data is bound.
        await WaitFor(() => (video = Top<VideoFragment>()) is { IsResumed: true } && video.ViewModel.Video != null);
        var count = video.View.FindViewById<TextView>(Resource.Id.video_polls_count);
        // The progress is the first text ending in % under the self-progress view, for example
        // 20%.
        var progress = Texts(video.View.FindViewById(Resource.Id.video_self_progress)).FirstOrDefault(x => x?.EndsWith("%") == true);
        var tagged = video.View.FindViewById<CheckBox>(Resource.Id.video_tagged).Checked;
        var before = count.Text;

        video.View.FindViewById(Resource.Id.video_polls_button).PerformClick();
        CasePollUnVotedFragment page = null;
        // The poll page is a child of the video fragment; it only counts once it has a view and
        // its view model has loaded.
        await WaitFor(() => (page = All(video.ChildFragmentManager).OfType<CasePollUnVotedFragment>().FirstOrDefault(x => x.View != null && x.ViewModel.IsLoaded)) != null);
        var question = page.View.FindViewById<TextView>(Resource.Id.question).Text;
        // The option is chosen on the view model as the answer row would choose it, and only then
        // is the vote pressed.
        page.ViewModel.SelectedOptionId.Value = 2;
        page.View.FindViewById(Resource.Id.voteButtonLayout).PerformClick();
        // The tab's text changing is the sign that the vote reply was applied; count was captured
        // earlier, so it is the same view.
        await WaitFor(() => count.Text != before);

        return $"{progress} tagged {tagged} / {before} / {question} / {count.Text}";
    });

    [Fact]
    public void Podcast_RatedByATouchOnItsStars_SendsTheScore_AndShowsTheNewAverage()
    {
        _routes["GET /5/api/podcasts/401"] = "{\"Id\":\"401\",\"Title\":\"Cuff repair\",\"Duration\":1820,\"Rating\":{\"Score\":4.5,\"VotesCount\":8}}";
        _routes["GET /5/api/content/Podcast/401/userattributes"] = "{\"Progress\":0,\"IsTagged\":false}";
        _routes["GET /5/api/comments/range"] = "{\"Comments\":[],\"Total\":0}";
        _routes["POST /5/api/contentrating"] = "{\"Score\":4.2,\"VotesCount\":9}";
        _requests.Clear();

        var shown = RunChild(nameof(PodcastRating));

        // The stars show 4.5 and then the user's own 2, while the average moves from the loaded
        // 4.5 of 8 to the reply's 4.2 of 9.
        Assert.Equal("4.5 Average 4.5 of 8 Ratings / 2 Average 4.2 of 9 Ratings", shown);
        var rating = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/contentrating")).Split(' ', 3)[2]);
        // The rating body must name the episode and the whole number of stars set.
        Assert.Equal(("401", 2), ((string)rating["itemId"], (int)rating["score"]));
    }

    /// <summary>
    /// An episode's stars and average once loaded, then two stars touched and the answer heard.
    /// </summary>
    internal static Task<string> PodcastRating() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowPodcast(new ObjectLink("401", "Cuff repair"));
        PodcastFragment podcast = null;
        await WaitFor(() => (podcast = Top<PodcastFragment>()) is { IsResumed: true } && podcast.ViewModel.Podcast != null);
        var stars = podcast.View.FindViewById<RatingBar>(Resource.Id.podcast_rating_bar);
        var average = podcast.View.FindViewById<TextView>(Resource.Id.podcast_rating_score);
        // Captures the bar's rating and the average text together. Splitting at the first space
        // later recovers the average alone, e.g. "Average 4.5 of 8 Ratings".
        var before = $"{stars.Rating} {average.Text}";

        // Setting the bar's Rating is expected, by the assertion on the logged POST, to send the
        // score just as a touch does.
        stars.Rating = 2;
        await WaitFor(() => average.Text != before.Split(' ', 2)[1]);

        return $"{before} / {stars.Rating} {average.Text}";
    });

    [Fact]
    public void StudyPlanDay_ShowsItsDueAndDoneQuestionsAndCards_AndTakeStartsItsDueQuestions()
    {
        _routes["GET /5/api/userstudyplans/4/info"] = "{\"Id\":\"4\",\"Title\":\"Knee plan\",\"StartDate\":\"2026-12-14\",\"Duration\":1}";
        // Questions have 3 scheduled and 1 completed, cards 2 scheduled and none completed. The
        // take link is built from the host URL so the POST lands on this listener.
        _routes["GET /5/api/userstudyplans/4/days/1"] = "{\"Id\":1,\"PrimarySpecialty\":{\"Id\":\"9\",\"Title\":\"Knee\"}," +
            $"\"TakeDueQuestionsLink\":{{\"Href\":\"{_host.BaseUrl}5/api/tests/SL-1/start\"}}," +
            "\"Progress\":{\"Completion\":20,\"ScheduledActivitiesCount\":6,\"CompletedActivitiesCount\":1,\"ScheduledQuestionsCount\":3,\"CompletedQuestionsCount\":1,\"ScheduledCardsCount\":2}}";
        _requests.Clear();

        var shown = RunChild(nameof(DayDueQuestions));

        // The part after the slash names the front activity and its top fragment, showing that
        // Take opened the test runner.
        Assert.Equal("Day 1, Monday, December 14 | Questions | 1 of 4 done, 3 due | Due: 2 questions | Done: 1 questions | View | Take" +
            " | Cards | 0 of 2 done, 2 due | Due: 2 cards | Done: none | View | Take / UniversalFragmentHostActivity > TestRunFragment", shown);
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/tests/SL-1/start"));
    }

    /// <summary>
    /// The plan's first day as the plan's list opens it, its header and done/due panels once
    /// loaded, then the questions' Take.
    /// </summary>
    internal static Task<string> DayDueQuestions() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowStudyPlanDay(new ObjectLink("4", "Knee plan"), 0, 0, false, null);
        StudyPlanDayViewFragment day = null;
        // Within is used because the day fragment may sit inside another fragment. The wait also
        // requires Load to be back in Waiting, so the panels are not read during a load.
        await WaitFor(() => (day = Within<StudyPlanDayViewFragment>()) is { IsResumed: true } && day.ViewModel.IsLoaded && day.ViewModel.Load.State == Nornetix.Core.Presentation.Common.AsyncOperationState.Waiting);
        var header = Texts(day.View).First();
        // Every text under DoneDueCounts, in layout order; they are joined with " | " in the
        // result.
        var panels = Texts(day.DoneDueCounts);

        // The first Take under DoneDueCounts belongs to the questions panel, which comes before
        // the cards panel in the expected string.
        Descendants(day.DoneDueCounts).OfType<Button>().First(x => x.Text == "Take").PerformClick();
        await WaitFor(() => Top<Fragment>() is Nornetix.UI.Droid.Fragments.QBank.TestExecution.TestRunFragment { IsResumed: true });

        return $"{header} | {string.Join(" | ", panels)} / {Instrumentation.Current.Activities.Last().GetType().Name} > {Top<Fragment>().GetType().Name}";
    });

    [Fact]
    public void StudyPlanDay_ItsVideoRowFollowsTheDaysProgressReadAgain_OnComingBackFromTheVideo()
    {
        _routes["GET /5/api/userstudyplans/4/info"] = "{\"Id\":\"4\",\"Title\":\"Knee plan\",\"StartDate\":\"2026-12-14\",\"Duration\":1}";
        // The day's own progress marks video 301 at 0. The progress route below marks it 100, and
        // the row must show that value after the return.
        _routes["GET /5/api/userstudyplans/4/days/1"] = "{\"Id\":1,\"PrimarySpecialty\":{\"Id\":\"9\",\"Title\":\"Knee\"}," +
            "\"Videos\":[{\"Video\":{\"Id\":\"301\",\"Title\":\"Knee portals\"}}],\"Progress\":{\"ScheduledVideosCount\":1,\"Videos\":{\"301\":0}}}";
        _routes["GET /5/api/userstudyplans/4/days/1/progress"] = "{\"ScheduledVideosCount\":1,\"CompletedVideosCount\":1,\"Videos\":{\"301\":100}}";
        _routes["GET /5/api/videos/301"] = "{\"Id\":\"301\",\"Title\":\"Knee portals\",\"Content\":{\"EmbeddedUrl\":\"https://video.example.com/embed/301\"}}";

        var shown = RunChild(nameof(DayVideoRowBack));

        Assert.Equal("Knee portals | 0% / Knee portals | 100%", shown);
    }

    /// <summary>
    /// The plan's first day, its video row once laid out, the row tapped, and the video's screen
    /// left as the back key leaves it: the row once the day is back in front.
    /// </summary>
    internal static Task<string> DayVideoRowBack() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowStudyPlanDay(new ObjectLink("4", "Knee plan"), 0, 0, false, null);
        StudyPlanDayViewFragment day = null;
        await WaitFor(() => (day = Within<StudyPlanDayViewFragment>()) is { IsResumed: true } && day.ViewModel.IsLoaded && day.ViewModel.Load.State == Nornetix.Core.Presentation.Common.AsyncOperationState.Waiting);
        // The day's view has exactly one list; Single fails loudly if that changes.
        var list = Descendants(day.View).OfType<AndroidX.RecyclerView.Widget.RecyclerView>().Single();
        // The visible rows are queried afresh on every call, because the list may rebind or
        // replace its child views after the return.
        Android.Views.View Video() => Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).FirstOrDefault(x => Texts(x).Contains("Knee portals"));
        // Keeps only the title and the percentage from the row, e.g. "Knee portals | 0%".
        string Row() => string.Join(" | ", Texts(Video()).Where(x => x is "Knee portals" || x?.EndsWith("%") == true));
        await WaitFor(() => Video() != null);
        var before = Row();

        // The row's front part takes the tap that opens the video.
        Video().FindViewById(Resource.Id.front).PerformClick();
        VideoFragment video = null;
        // Waiting until the day is below Started makes sure it really went to the background, so
        // coming back passes through its return path.
        await WaitFor(() => (video = Top<VideoFragment>()) is { IsResumed: true } && !day.Lifecycle.CurrentState.IsAtLeast(AndroidX.Lifecycle.Lifecycle.State.Started));
        video.Activity.Finish();
        EndAndReturn(video.Activity, day.Activity);
        // The row text changing is the sign that the re-read progress was applied.
        await WaitFor(() => Row() != before);

        return $"{before} / {Row()}";
    });

    [Fact]
    public void DailyGoal_ChosenAndSaved_IsSent_ItsDialogCloses_AndTheSessionsFollowTheNewTarget()
    {
        _routes["GET /5/api/userdashboard"] = Dashboard.Replace("{base}", _host.BaseUrl);
        // The stored goal is 30 minutes a day, and the save reply carries 75.
        _routes["GET /5/api/smartlearning/configuration"] = "{\"DaysPerWeek\":5,\"MinutesPerDay\":30}";
        _routes["POST /5/api/smartlearning/configuration"] = "{\"DaysPerWeek\":5,\"MinutesPerDay\":75}";
        var respond = _host.Respond;
        // The goal saved is the sessions' target the dashboard reads again.
        _host.Respond = (request, body) =>
        {
            // The dashboard route is swapped only when the save arrives, so the first read shows a
            // 30-minute target and the next shows 01:15:00, i.e. 75 minutes.
            if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/5/api/smartlearning/configuration")
                _routes["GET /5/api/userdashboard"] = Dashboard.Replace("{base}", _host.BaseUrl).Replace("00:30:00", "01:15:00");
            return respond(request, body);
        };
        _requests.Clear();

        var shown = RunChild(nameof(DailyGoal));

        // 6 minutes spent of a 75-minute target is 6/75 = 0.08, shown as 8 percent.
        Assert.Equal("30 min / closed / 06:00 of 75 min today, 8 percent", shown);
        // The save posts only MinutesPerDay, with the client's api-version query.
        Assert.Contains(_requests, x => x == "POST /5/api/smartlearning/configuration?api-version=2.10 {\"MinutesPerDay\":75}");
    }

    /// <summary>
    /// The dashboard's Genetic mode, its Daily goal, the time shown by the goal's selector once
    /// loaded, then 1 hr 15 min chosen and saved: the dialog's screen ends, and the dashboard's
    /// sessions show the target read again.
    /// </summary>
    internal static Task<string> DailyGoal() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        (await NavigationServiceExtensions.ResolveLandingPageNavigation())(ObjectFactory.Instance.Get<INavigationService>());
        UserDashboardFragment dashboard = null;
        // The mode switch is only present once the dashboard is loaded, so the wait holds until
        // the Genetic radio exists.
        await WaitFor(() => (dashboard = Top<UserDashboardFragment>()) is { IsResumed: true } && dashboard.ViewModel.IsLoaded && Descendants(dashboard.View).OfType<RadioButton>().Any(x => x.Text == "Genetic"));
        Descendants(dashboard.View).OfType<RadioButton>().First(x => x.Text == "Genetic").PerformClick();
        await WaitFor(() => ButtonOf(dashboard.View, "Daily goal") != null);

        ButtonOf(dashboard.View, "Daily goal").PerformClick();
        // The goal dialog runs in its own activity, taken as the front one right after the click;
        // the scenario later waits for it to finish.
        var goals = Instrumentation.Current.Activities.Last();
        // The dialog's body, the goal's screen, once loaded and shown.
        Fragment body = null;
        // ViewModel is read by reflection because body is known only as a Fragment. The result
        // stays null until the body is found or if its view model is another type.
        Nornetix.Core.Presentation.SmartLearning.GeneticSessions.ConfigureDailyGoalModal Modal() =>
            body?.GetType().GetProperty("ViewModel")?.GetValue(body) as Nornetix.Core.Presentation.SmartLearning.GeneticSessions.ConfigureDailyGoalModal;
        // The dialog's body is found as any fragment of that activity whose view holds the time
        // selector, at any depth.
        await WaitFor(() => (body = All(((FragmentActivity)goals).SupportFragmentManager).LastOrDefault(x => x.View?.FindViewById(Resource.Id.timeSelector) != null)) is { IsResumed: true } && Modal()?.Loaded == true);
        var selector = body.View.FindViewById(Resource.Id.timeSelector);
        // The first non-empty text in the selector is the current goal, which is 30 min from the
        // configuration GET.
        var time = Texts(selector).First(x => !string.IsNullOrEmpty(x));

        // The 75-minute item is picked from the selector's own data source, so the value set is
        // one the selector offers.
        Modal().TimePerDay.Set(Modal().TimePerDay.DataSource.Items.First(x => x.Minutes == 75));
        body.View.FindViewById(Resource.Id.textView_positive).PerformClick();
        await WaitFor(() => goals.IsFinishing);
        EndAndReturn(goals, dashboard.Activity);
        string sessions = null;
        // A text with " of 75 min" can only come from the dashboard read after the save.
        await WaitFor(() => (sessions = Texts(dashboard.View).FirstOrDefault(x => x?.Contains(" of 75 min") == true)) != null);

        return $"{time} / closed / {sessions}";
    });

    [Fact]
    public void Dashboard_Take_StartsTheDaysSmartTest()
    {
        _routes["GET /5/api/userdashboard"] = Dashboard.Replace("{base}", _host.BaseUrl);
        _requests.Clear();

        var shown = RunChild(nameof(DashboardTake));

        // "Learn (2)" is the learning panel's title as read before the tap; the rest names the
        // screen Take opened.
        Assert.Equal("Learn (2) / UniversalFragmentHostActivity > TestRunFragment", shown);
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/tests/SL-1/start"));
    }

    /// <summary>
    /// The landing dashboard, signed in, in its Normal mode once its learning panel offers Take.
    /// </summary>
    static async Task<UserDashboardFragment> NormalDashboard()
    {
        await SignInToSite();
        (await NavigationServiceExtensions.ResolveLandingPageNavigation())(ObjectFactory.Instance.Get<INavigationService>());
        UserDashboardFragment dashboard = null;
        // The mode radios appear only once the dashboard is loaded; Normal is then selected, and
        // the scenario waits for its Take to exist.
        await WaitFor(() => (dashboard = Top<UserDashboardFragment>()) is { IsResumed: true } && dashboard.ViewModel.IsLoaded && Descendants(dashboard.View).OfType<RadioButton>().Any(x => x.Text == "Normal"));
        Descendants(dashboard.View).OfType<RadioButton>().First(x => x.Text == "Normal").PerformClick();
        await WaitFor(() => ButtonOf(dashboard.View, "Take") != null);
        return dashboard;
    }

    /// <summary>
    /// The dashboard's Normal mode, its learning panel's Take.
    /// </summary>
    internal static Task<string> DashboardTake() => MediaScreensTests.OnMainThread(async () =>
    {
        var dashboard = await NormalDashboard();
        // The panel title is the first text beginning with Learn.
        var panel = Texts(dashboard.View).First(x => x?.StartsWith("Learn") == true);

        ButtonOf(dashboard.View, "Take").PerformClick();
        await WaitFor(() => Top<Fragment>() is Nornetix.UI.Droid.Fragments.QBank.TestExecution.TestRunFragment { IsResumed: true });

        return $"{panel} / {Instrumentation.Current.Activities.Last().GetType().Name} > {Top<Fragment>().GetType().Name}";
    });

    [Fact]
    public void Dashboard_ComingBackFromTheSmartTest_ShowsItsPanelsCountsReadAgain()
    {
        _routes["GET /5/api/userdashboard"] = Dashboard.Replace("{base}", _host.BaseUrl);
        var respond = _host.Respond;
        // The question answered in the test is a done activity of the dashboard read again.
        _host.Respond = (request, body) =>
        {
            // One activity is marked done only once the smart test starts, so the first dashboard
            // read shows 0 done and the read after the test shows 1.
            if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/5/api/tests/SL-1/start")
                _routes["GET /5/api/userdashboard"] = Dashboard.Replace("{base}", _host.BaseUrl).Replace("\"CompletedActivitiesCount\":0", "\"CompletedActivitiesCount\":1");
            return respond(request, body);
        };

        var shown = RunChild(nameof(DashboardBackFromTest));

        // With 2 scheduled, completing 1 gives "1 of 2 done, 1 due".
        Assert.Equal("0 of 2 done, 2 due / 1 of 2 done, 1 due", shown);
    }

    /// <summary>
    /// The dashboard's Normal mode, its learning panel's counts, its Take, and the test's screen left
    /// as the back key leaves it: the panel's counts once the dashboard is back in front.
    /// </summary>
    internal static Task<string> DashboardBackFromTest() => MediaScreensTests.OnMainThread(async () =>
    {
        var dashboard = await NormalDashboard();
        var before = Texts(dashboard.View).First(x => x?.Contains(" done, ") == true);

        ButtonOf(dashboard.View, "Take").PerformClick();
        Fragment test = null;
        // The test counts as open only when its fragment is resumed and the dashboard is below
        // Started, so the return runs the dashboard's resume path.
        await WaitFor(() => (test = Top<Fragment>()) is Nornetix.UI.Droid.Fragments.QBank.TestExecution.TestRunFragment { IsResumed: true }
            && !dashboard.Lifecycle.CurrentState.IsAtLeast(AndroidX.Lifecycle.Lifecycle.State.Started));
        test.Activity.Finish();
        EndAndReturn(test.Activity, dashboard.Activity);
        string after = null;
        // The wait ends at the first panel text that differs from the count captured before the
        // test.
        await WaitFor(() => (after = Texts(dashboard.View).FirstOrDefault(x => x?.Contains(" done, ") == true)) != before);

        return $"{before} / {after}";
    });
}
