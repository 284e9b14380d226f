using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.ProfileInfo;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Articles;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Features.Cases;
using Nornetix.UI.Droid.Features.Groups.Analytics;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.EvidencePoll;
using Nornetix.UI.Droid.Fragments.Person;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// More of 001's screens on the Android stand-in, hosted as ScreenJobsHost hosts them.
/// </summary>
[Collection("App")]
public class PollCommentProfileTestAndReportScreensTests : ScreenJobsHost
{
    public PollCommentProfileTestAndReportScreensTests(AppHost host) : base(host)
    {
    }

    [Fact]
    public void EvidenceArticle_AnsweringEveryPollAndVoting_SendsTheAnswers_ThenShowsTheResults()
    {
        _routes["GET /api/articles/77"] = "{\"Id\":\"77\",\"Title\":\"Graft study\",\"Type\":1," +
            $"\"PollSetLink\":{{\"Href\":\"{_host.BaseUrl}5/api/poll/77\",\"Meta\":{{\"Voted\":false}}}}," +
            $"\"CommentsLink\":{{\"Href\":\"{_host.BaseUrl}5/api/comments\",\"Meta\":{{\"Count\":0}}}}," +
            $"\"CasesLink\":{{\"Href\":\"{_host.BaseUrl}5/api/articles/77/cases\"}}}}";
        const string polls = "\"Polls\":[{\"Id\":1,\"Question\":\"Graft?\",\"Options\":[{\"Id\":11,\"Caption\":\"Auto\"},{\"Id\":12,\"Caption\":\"Allo\"}]}," +
            "{\"Id\":2,\"Question\":\"Brace?\",\"Options\":[{\"Id\":21,\"Caption\":\"Yes\"},{\"Id\":22,\"Caption\":\"No\"}]}]";
        var respond = _host.Respond;
        _host.Respond = (request, body) =>
        {
            var recorded = respond(request, body);
            if (request.Url.AbsolutePath == "/5/api/poll/save")
                return (200, "{\"CanVote\":true,\"Polls\":[{\"Id\":1,\"UserReplied\":true,\"Results\":[{\"OptionId\":12,\"Count\":1,\"Total\":1}]},{\"Id\":2,\"UserReplied\":true,\"Results\":[{\"OptionId\":21,\"Count\":1,\"Total\":1}]}]}");
            if (request.Url.AbsolutePath.EndsWith("/userattributes"))
                return (200, "{}");
            if (request.Url.AbsolutePath.StartsWith("/5/api/poll/"))
                return (200, "{\"CanVote\":true," + polls + "}");
            return recorded;
        };
        _requests.Clear();

        // The poll service builds the site's URLs from the app's host setting, so the screen runs
        // in a process started with it.
        var shown = ChildProcess.Run(typeof(PollCommentProfileTestAndReportScreensTests), nameof(EvidencePoll), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("Allo Auto Graft? / Brace? No Yes / results Visible EvidencePollResultFragment / pages 3 of 2000, after a move 3", shown);
        var save = _requests.Single(x => x.StartsWith("POST /5/api/poll/save")).Split(' ', 3);
        Assert.Equal(new[] { (1, 12), (2, 21) }, JArray.Parse(save[2]).Select(x => ((int)x["PollId"], (int)x["OptionId"])));
    }

    /// <summary>
    /// The evidence article's poll pages, then the results once each poll has a choice and Vote is
    /// pressed: the results' looping pager's pages built, then again once it moves to the next.
    /// </summary>
    internal static async Task<string> EvidencePoll()
    {
        await SignInToSite();
        var fragment = new ArticleViewFragment();
        fragment.SetParametersReference(new ArticleViewModel.Params { Id = "77" });
        var activity = (FragmentActivity)Instrumentation.Current.Launch(typeof(FragmentActivity), new Intent());
        activity.SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();
        // The host has no main thread: the loads go on on the pool, so the views are read once the
        // polls' load is over, the pages it fills made.
        await WaitFor(() => fragment.ViewModel?.EvidencePoll is { IsLoaded: true } poll && poll.Load.State != AsyncOperationState.Running);

        var popup = Popup(fragment);
        var pages = popup.ChildFragmentManager.Fragments.OfType<EvidencePollPageFragment>()
            .Where(x => x.View != null)
            .GroupBy(x => x.View.FindViewById<TextView>(Resource.Id.question).Text).Select(x => Descendants(x.First().View).OfType<TextView>().ToList()).ToList();
        var shown = pages.Select(x => string.Join(" ", x.Where(t => t is RadioButton || t.Id == Resource.Id.question).Select(t => t.Text).OrderBy(t => t, StringComparer.Ordinal)));
        var results = popup.View.FindViewById(Resource.Id.evidence_poll_results);
        var vote = Descendants(popup.View).OfType<Button>().Single(x => x.Text == popup.GetString(Resource.String.evidence_poll_vote));
        // The first poll's second option, the second poll's first.
        pages.SelectMany(x => x).OfType<RadioButton>().First(x => x.Text == "Allo").PerformClick();
        pages.SelectMany(x => x).OfType<RadioButton>().First(x => x.Text == "Yes").PerformClick();
        // The vote's answer comes back on the pool; the screen's own handler runs first.
        var voted = new TaskCompletionSource();
        popup.ViewModel.Loaded += () => voted.TrySetResult();
        vote.PerformClick();
        await Task.WhenAny(voted.Task, Task.Delay(10000));

        var result = popup.ChildFragmentManager.Fragments.OfType<EvidencePollResultFragment>().Single();
        var pager = Descendants(result.View).OfType<AndroidX.ViewPager.Widget.ViewPager>().Single();
        var near = result.ChildFragmentManager.Fragments.Count;
        pager.CurrentItem++;

        return $"{string.Join(" / ", shown)} / results {results.Visibility} {result.GetType().Name} / pages {near} of {pager.Adapter.Count}, after a move {result.ChildFragmentManager.Fragments.Count}";
    }

    private static EvidencePollPopupFragment Popup(Fragment article) =>
        article.ChildFragmentManager.Fragments.OfType<ArticlePollsFragment>().SingleOrDefault()?
            .ChildFragmentManager.Fragments.OfType<EvidencePollPopupFragment>().SingleOrDefault();

    [Fact]
    public void CaseDetails_ShowsTheLoadedCase_AndTheCommentsButtonOpensTheCommentsPopup()
    {
        _routes["GET /5/api/cases/c1"] = "{\"Id\":\"c1\",\"Code\":\"C-1\",\"Diagnosis\":\"ACL tear\",\"ChiefComplaint\":\"Knee gives way\",\"CommentsCount\":4,\"Images\":[],\"Videos\":[],\"Procedures\":[],\"LinkedPolls\":[],\"Layout\":{\"Outcomes\":[]}}";
        _routes["GET /5/api/content/Case/c1/userattributes"] = "{}";
        _requests.Clear();

        // The cases' service builds the site's URLs from the app's host setting, so the screen runs
        // in a process started with it.
        var shown = ChildProcess.Run(typeof(PollCommentProfileTestAndReportScreensTests), nameof(CaseDetails), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("ACL tear / comments 4 / CaseCommentsPopupFragment", shown);
        Assert.StartsWith("GET /5/api/cases/c1", _requests.First());
    }

    /// <summary>
    /// The case screen's diagnosis once loaded, its comments button, then the pop-up that the
    /// button opens.
    /// </summary>
    internal static async Task<string> CaseDetails()
    {
        await SignInToSite();
        var fragment = new CaseDetailsFragment();
        fragment.SetParametersReference(new ObjectLink("c1", "C-1"));
        var activity = (FragmentActivity)Instrumentation.Current.Launch(typeof(FragmentActivity), new Intent());
        activity.SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();
        var diagnosis = fragment.View.FindViewById<TextView>(Resource.Id.case_diagnosis);
        var comments = fragment.View.FindViewById<Button>(Resource.Id.case_comments_button);
        await WaitFor(() => fragment.ViewModel.Case != null && fragment.ViewModel.Load.State != AsyncOperationState.Running);
        await WaitFor(() => comments.Visibility == ViewStates.Visible);

        var loaded = $"{diagnosis.Text} / comments {comments.Text}";
        comments.PerformClick();
        await WaitFor(() => fragment.ChildFragmentManager.FindFragmentById(Resource.Id.case_comments_popup) != null);

        return $"{loaded} / {fragment.ChildFragmentManager.FindFragmentById(Resource.Id.case_comments_popup)?.GetType().Name}";
    }

    [Fact]
    public void CommentsPopup_ClosedAfterItsListLoadedMore_IsNoLongerHeldByItsComments()
    {
        var shown = ChildProcess.Run(typeof(PollCommentProfileTestAndReportScreensTests), nameof(CommentsPopupClosed), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("collected", shown);
    }

    /// <summary>
    /// A comments popup scrolled to its end, which loads more of its comments, then closed; then
    /// whether the popup is collected while its comments live on.
    /// </summary>
    internal static async Task<string> CommentsPopupClosed()
    {
        await SignInToSite();
        var comments = ObjectFactory.Instance.Get<Nornetix.Core.Presentation.Comments.CommentsViewModel>();
        var popup = await ClosedAfterLoadingMore(comments);
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        GC.KeepAlive(comments);

        return popup.IsAlive ? "held" : "collected";
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static async Task<WeakReference> ClosedAfterLoadingMore(Nornetix.Core.Presentation.Comments.CommentsViewModel comments)
    {
        var popup = new CommentsPopup(comments);
        var activity = (FragmentActivity)Instrumentation.Current.Launch(typeof(FragmentActivity), new Intent());
        activity.SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, popup).Commit();
        await WaitFor(() => popup.IsResumed);
        Descendants(popup.View).OfType<ListView>().Single().DispatchScroll(ScrollState.Idle);
        await WaitFor(() => comments.LoadMore.State != AsyncOperationState.Running);
        popup.View.FindViewById(Resource.Id.closeView).PerformClick();
        await WaitFor(() => popup.View == null);

        return new WeakReference(popup);
    }

    [Fact]
    public void CommentSubthread_TypingACommentAndSending_PostsIt()
    {
        _routes["GET /5/api/comments/range"] = "{\"Comments\":[],\"Total\":0}";
        _routes["POST /5/api/comments/draft"] = "{\"Id\":501}";
        _routes["POST /5/api/comments/501/publish"] = "{\"Id\":501,\"Text\":\"Autograft, as ever\",\"Rating\":{\"Value\":{\"Score\":0,\"VotesCount\":0}}}";
        var respond = _host.Respond;
        // The member may post comments.
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/membership"
            ? (200, "{\"Permissions\":[\"PostComments\"]}")
            : respond(request, body);
        _requests.Clear();

        // The comments' service builds the site's URLs from the app's host setting, so the screen
        // runs in a process started with it.
        var shown = ChildProcess.Run(typeof(PollCommentProfileTestAndReportScreensTests), nameof(CommentSubthread), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("SEND enabled True / input emptied True", shown);
        var posts = _requests.Where(x => x.StartsWith("POST ")).Select(x => x.Split(' ', 3)).ToList();
        Assert.Equal(new[] { "/5/api/comments/draft", "/5/api/comments/501/publish" }, posts.Select(x => x[1].Split('?')[0]));
        var draft = JObject.Parse(posts[0][2]);
        Assert.Equal("Autograft, as ever", (string)draft["Text"]);
        Assert.Equal("77", (string)draft["Target"]["Id"]);
    }

    /// <summary>
    /// An article's comment thread opened as its comments open it; a comment typed into its input
    /// and sent.
    /// </summary>
    internal static async Task<string> CommentSubthread()
    {
        // The host has no main thread, so the app's UI scheduler would be the pool; the thread's
        // updates go one at a time, as on Android's main thread.
        ((App.SchedulersImpl)App.Schedulers).UI = new System.Reactive.Concurrency.EventLoopScheduler();
        await SignInToSite();
        var fragment = new CommentSubthreadFragment();
        fragment.SetParametersReference(new CommentSubthreadViewModel.Params { Target = new ContentLink { Id = "77", Type = ItemType.Article }, Title = "Graft study" });
        var activity = (FragmentActivity)Instrumentation.Current.Launch(typeof(FragmentActivity), new Intent());
        activity.SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();
        var input = Descendants(fragment.View).OfType<EditText>().Single();
        var send = Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "SEND");

        input.Text = "Autograft, as ever";
        var enabled = send.Enabled;
        send.PerformClick();
        // The form empties once the comment is published.
        await WaitFor(() => input.Text == string.Empty);

        return $"{send.Text} enabled {enabled} / input emptied {input.Text == string.Empty}";
    }

    [Fact]
    public async Task PersonProfile_PickingATab_ShowsThatTabsPage()
    {
        _routes["GET /2/api/users/9"] = "{\"Id\":\"9\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\",\"UserProfileInfo\":{\"ProfileTabsAccessibilitySettings\":{\"ShouldShowCommentsTab\":true,\"ShouldShowLearningTab\":true}," +
            "\"Expertise\":[],\"EducationInfo\":[],\"Affiliations\":[],\"SocialMediaLinks\":[]}}";
        _routes["GET /5/api/statistics/9/rank"] = "{\"PreviousRank\":3,\"TotalCountForPreviousRank\":40}";
        var fragment = new PersonProfileFragment();
        fragment.SetParametersReference(new ObjectLink("9", "Bo Ek"));
        Host(fragment);
        await WaitFor(() => Texts(fragment.View).Contains("Learn Activity") && Texts(fragment.View).Any(x => x.StartsWith("Bo Ek")));
        // The Info tab opens first: the profile's info page over the profile's model.
        Assert.IsType<PersonInfoFragment>(Assert.Single(fragment.ChildFragmentManager.Fragments));

        Descendants(fragment.View).OfType<TextView>().Single(x => x.Text == "Learn Activity").PerformClick();
        await WaitFor(() => fragment.ChildFragmentManager.Fragments.Any(x => x is LearnInfoFragment));

        Assert.IsType<LearnInfoFragment>(Assert.Single(fragment.ChildFragmentManager.Fragments));
        // The Learn page shows the member's rank the statistics route answers, under the chart.
        await WaitFor(() => Texts(fragment.View).Contains("3 / 40"));
        Assert.Contains("3 / 40", Texts(fragment.View));
    }

    [Fact]
    public void TestVersions_ChoosingAVersion_StartsItsRun_AndPutsTheTestRunScreen()
    {
        _routes["POST /5/api/tests/T2/start"] = "{\"TestCode\":\"T2\",\"TestName\":\"Knee quiz B\",\"Questions\":[],\"Answers\":[]}";
        _requests.Clear();

        // The tests' service builds the site's URLs from the app's host setting, so the screen
        // runs in a process started with it.
        var shown = ChildProcess.Run(typeof(PollCommentProfileTestAndReportScreensTests), nameof(TestVersions), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("T2 / UniversalFragmentHostActivity > TestRunFragment > TestRunViewModel", shown);
        Assert.StartsWith("POST /5/api/tests/T2/start", Assert.Single(_requests));
    }

    /// <summary>
    /// The versions screen opened as the test overview opens it; its second version's start
    /// button, the run made active, and the screen that opens.
    /// </summary>
    internal static async Task<string> TestVersions()
    {
        await SignInToSite();
        var versions = new[] { "T1", "T2" }.Select(code => new TestStartupVersion(false, false,
            new Test(code, "Knee quiz " + code, null, 10, null, null, null, null, null, null, default, null))).ToList();
        ObjectFactory.Instance.Get<INavigationService>().Push<StartupVersionsViewModel>(versions);
        var host = (FragmentActivity)Instrumentation.Current.Activities.Last();
        var fragment = host.SupportFragmentManager.Fragments.OfType<AvailableTestVersionsFragment>().Single();
        var list = fragment.View.FindViewById<ListView>(Resource.Id.list);

        list.Adapter.GetView(1, null, list).FindViewById<Button>(Resource.Id.qbank_test_start).PerformClick();
        // The run's screen comes up after the start's request: its activity, then its fragment
        // with its view model.
        string Shown()
        {
            var activity = Instrumentation.Current.Activities.Last();
            var shown = ((FragmentActivity)activity).SupportFragmentManager.Fragments.LastOrDefault();
            var model = shown?.GetType().GetProperty("ViewModel")!.GetValue(shown);
            return activity == host || model == null ? null : $"{activity.GetType().Name} > {shown.GetType().Name} > {model.GetType().Name}";
        }
        await WaitFor(() => Shown() != null);

        return $"{App.Session.ActiveTest?.Test?.TestCode} / {Shown()}";
    }

    [Fact]
    public async Task IndividualReports_AskForTheGroupsReport_AndShowEachResident()
    {
        _routes["GET /5/api/passanalytics/42/individual_reports"] = "{\"GroupName\":\"Residents 2026\",\"Residents\":[{\"ResidentId\":101,\"Name\":\"Bo Ek\",\"Focus\":\"Knee\"}]}";
        _routes["GET /5/api/statistics/101/rank"] = "{\"PreviousRank\":3,\"TotalCountForPreviousRank\":40}";
        var fragment = new IndividualReportsFragment();
        fragment.SetParametersReference(new ObjectLink("42", "Residents"));
        Host(fragment);

        await WaitFor(() => Texts(fragment.View).Contains("Bo Ek"));

        Assert.Contains("Bo Ek", Texts(fragment.View));
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/passanalytics/42/individual_reports"));
    }
}
