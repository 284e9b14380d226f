/*
 * Drives the case and article screens against a local listener. Each Fact sets the JSON routes the
 * listener answers and clears the recorded requests. It then runs a static scenario by name in
 * another process, with BaseUrl set to the listener's address, and checks the string the scenario
 * returns and the requests it sent. A scenario signs in, hosts the screen's fragment in a launched
 * FragmentActivity, taps its views and polls with WaitFor until the asynchronous loads show. Tests
 * that need a member permission wrap _host.Respond and leave every other path to the earlier
 * responder.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json.Linq;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Articles;
using Nornetix.UI.Droid.Features.Cases;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments.Case.Polls;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// 001's case and article screens (CaseDetailsFragment, ArticleViewFragment), the comment form on
/// a case's comments and a posted case opened from My Case Log, hosted as ScreenJobsHost hosts
/// them, with the API at its listener. The site's services build their URLs from the app's host
/// setting, so each screen runs in a process started with it.
/// </summary>
[Collection("App")]
public class CaseArticleScreensTests : ScreenJobsHost
{
    /// <summary>
    /// Case c1 as the API sends it: one linked poll p9, not yet voted, with 4 responses, and no
    /// images, videos, procedures or outcomes.
    /// </summary>
    private const string Case = "{\"Id\":\"c1\",\"Code\":\"C-1\",\"Diagnosis\":\"ACL tear\",\"CommentsCount\":0,\"Images\":[],\"Videos\":[],\"Procedures\":[]," +
        "\"LinkedPolls\":[{\"Id\":\"p9\",\"Voted\":false,\"Responses\":4}],\"Layout\":{\"Outcomes\":[]}}";

    /// <summary>
    /// Every test here opens case c1, so its case route and its user-attributes route are
    /// registered for all of them.
    /// </summary>
    public CaseArticleScreensTests(AppHost host) : base(host)
    {
        _routes["GET /5/api/cases/c1"] = Case;
        _routes["GET /5/api/content/Case/c1/userattributes"] = "{}";
    }

    [Fact]
    public void CaseScreen_VotingItsPollInThePollsTab_SendsTheVote_AndTheTabCountsTheResponses()
    {
        _routes["GET /5/api/poll/p9"] = "{\"Id\":\"p9\",\"Definition\":{\"Question\":\"Graft?\",\"Options\":[{\"Id\":1,\"Text\":\"Auto\"},{\"Id\":2,\"Text\":\"Allo\"}]},\"Voted\":false}";
        _routes["POST /5/api/poll/p9/voting"] = "{\"PollId\":\"p9\",\"Votes\":[{\"OptionId\":1,\"Count\":4,\"Total\":5},{\"OptionId\":2,\"Count\":1,\"Total\":5}]}";
        // Cleared after the routes are set, so the Single lookup below sees only this scenario's
        // requests; a second vote request would make Single throw.
        _requests.Clear();

        // The scenario runs by name in another process, given the listener's address as BaseUrl,
        // and its returned string comes back here.
        var shown = ChildProcess.Run(typeof(CaseArticleScreensTests), nameof(CasePollVote), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // Before the vote the count reads VOTE; after it, 5 is the Total that the voting response
        // gives each option (4 votes plus 1).
        Assert.Equal("VOTE / Graft? / 5", shown);
        // A recorded request splits at its first two spaces into method, path and body, so vote[2]
        // is the JSON that was sent.
        var vote = _requests.Single(x => x.StartsWith("POST /5/api/poll/p9/voting")).Split(' ', 3);
        // The scenario selects option 2, so the body must carry 2 and not the first option's 1.
        Assert.Equal(2, (int)JObject.Parse(vote[2])["OptionId"]);
    }

    /// <summary>
    /// The case screen's Polls tab before, the poll its tab shows, answered and voted as its
    /// answer row and vote button do, then the tab's count.
    /// </summary>
    internal static async Task<string> CasePollVote()
    {
        await SignInToSite();
        // Hosted sets the link to case c1 as the fragment's parameters before the fragment is
        // added to a launched activity.
        var fragment = Hosted(new CaseDetailsFragment(), new ObjectLink("c1", "C-1"));
        var count = fragment.View.FindViewById<TextView>(Resource.Id.case_polls_count);
        // Reading the count only after the case is loaded and Load has stopped running makes
        // before the loaded text, not the blank one shown before loading.
        await WaitFor(() => fragment.ViewModel.Case != null && fragment.ViewModel.Load.State != AsyncOperationState.Running);
        var before = count.Text;

        // The Polls button shows the poll pages as child fragments of the case fragment, so All
        // walks the child managers to find one.
        fragment.View.FindViewById(Resource.Id.case_polls_button).PerformClick();
        CasePollUnVotedFragment page = null;
        // Only a page with a view and a loaded view model has its question and vote button ready
        // to use.
        await WaitFor(() => (page = All(fragment.ChildFragmentManager).OfType<CasePollUnVotedFragment>().FirstOrDefault(x => x.View != null && x.ViewModel.IsLoaded)) != null);
        var question = page.View.FindViewById<TextView>(Resource.Id.question).Text;
        // The option is chosen on the view model, as the answer row would choose it, before the
        // vote button's layout is clicked.
        page.ViewModel.SelectedOptionId.Value = 2;
        page.View.FindViewById(Resource.Id.voteButtonLayout).PerformClick();
        // The count changes only when the voting response arrives, so the wait is on the text and
        // not on the click.
        await WaitFor(() => count.Text != before);

        return $"{before} / {question} / {count.Text}";
    }

    [Fact]
    public void Article_ShowsItsRelatedCasesAndItsNotes()
    {
        // The cases link is absolute and built from the listener's address, so the screen fetches
        // its related cases from the route below; the article carries one note.
        _routes["GET /api/articles/77"] = "{\"Id\":\"77\",\"Title\":\"Graft study\",\"Type\":1," +
            $"\"CommentsLink\":{{\"Href\":\"{_host.BaseUrl}5/api/comments\",\"Meta\":{{\"Count\":0}}}}," +
            $"\"CasesLink\":{{\"Href\":\"{_host.BaseUrl}5/api/articles/77/cases\"}}," +
            "\"ArticleNotes\":[{\"PostNoteId\":5,\"PostId\":77,\"Text\":\"Watch the tunnel\",\"IsNote\":true,\"MobileStartPosition\":0,\"MobileEndPosition\":1,\"ActionDate\":\"2026-12-01T00:00:00Z\"}]}";
        _routes["GET /5/api/articles/77/cases"] = "{\"Total\":1,\"Items\":[{\"Id\":\"c1\",\"Code\":\"C-1\",\"Question\":\"Which graft?\",\"ResponsesCount\":3}]}";
        _routes["GET /5/api/content/Evidence/77/userattributes"] = "{}";
        // The earlier responder is kept so that every path other than membership still reaches the
        // routes.
        var respond = _host.Respond;
        // The member keeps notes.
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/membership"
            ? (200, "{\"Permissions\":[\"Note\"]}")
            : respond(request, body);
        _requests.Clear();

        var shown = ChildProcess.Run(typeof(CaseArticleScreensTests), nameof(ArticleCasesAndNotes), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // Expected: the cases title with its count, then the single row's code and question, then
        // the notes button's label with its count and the note's text.
        Assert.Equal("Cases (1): C-1 Which graft? / Notes (1): Watch the tunnel", shown);
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/articles/77/cases"));
    }

    /// <summary>
    /// The article screen's related cases once loaded, then its notes panel.
    /// </summary>
    internal static async Task<string> ArticleCasesAndNotes()
    {
        await SignInToSite();
        var fragment = Hosted(new ArticleViewFragment(), new ArticleViewModel.Params { Id = "77" });
        var cases = fragment.View.FindViewById<ListView>(Resource.Id.article_cases);
        // The adapter can still be null before the cases load, hence the null check; a count of 1
        // matches the single item in the cases route.
        await WaitFor(() => cases.Adapter?.Count == 1);

        var notes = fragment.View.FindViewById<Button>(Resource.Id.article_notes_button);
        // The notes button opens the notes panel, and its rows are picked from the list's
        // descendants by the NoteText id.
        notes.PerformClick();
        var noted = Descendants(fragment.View.FindViewById(Resource.Id.article_notes_list)).OfType<TextView>()
            .Where(x => x.Id == Resource.Id.NoteText).Select(x => x.Text);

        // Rows reads each list row by its code and question ids; with one case this gives "C-1
        // Which graft?", and rows are joined with " | ".
        return $"{fragment.View.FindViewById<TextView>(Resource.Id.article_cases_title).Text}: {string.Join(" | ", Rows(cases, Resource.Id.case_code, Resource.Id.case_question))} / {notes.Text}: {string.Join(" | ", noted)}";
    }

    [Fact]
    public void CaseComments_ACommentStartedWithNoReply_IsPostedForTheCase_AndSendIsDisabledAfter()
    {
        // The case has no comments yet, so there is no comment to reply to and the form starts a
        // new comment.
        _routes["GET /5/api/cases/c1/comments"] = "{\"Comments\":[],\"Total\":0}";
        // Posting a comment takes two calls: a draft that answers Id 501, then the publish call
        // for that id.
        _routes["POST /5/api/comments/draft"] = "{\"Id\":501}";
        _routes["POST /5/api/comments/501/publish"] = "{\"Id\":501,\"Text\":\"Hamstring, as ever\",\"Rating\":{\"Value\":{\"Score\":0,\"VotesCount\":0}}}";
        var respond = _host.Respond;
        // The member may post comments.
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/membership"
            ? (200, "{\"Permissions\":[\"PostComments\"]}")
            : respond(request, body);
        _requests.Clear();

        var shown = ChildProcess.Run(typeof(CaseArticleScreensTests), nameof(CaseCommentStarted), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // The field is disabled until the form is tapped; after the post the field is empty and
        // SEND is disabled.
        Assert.Equal("field enabled False, after a tap True / after the post: field empty True, SEND enabled False", shown);
        var draft = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/comments/draft")).Split(' ', 3)[2]);
        // The draft must target case c1 with Type 5, and ReplyTo must be JSON null because no
        // comment's Reply was used.
        Assert.Equal(("c1", 5), ((string)draft["Target"]["Id"], (int)draft["Target"]["Type"]));
        Assert.Equal(JTokenType.Null, draft["ReplyTo"].Type);
    }

    /// <summary>
    /// The case's comments popup; its comment form tapped (no comment's Reply), a comment typed and
    /// sent.
    /// </summary>
    internal static async Task<string> CaseCommentStarted()
    {
        // The host has no main thread, so the app's UI scheduler would be the pool; the thread's
        // updates go one at a time, as on Android's main thread.
        ((App.SchedulersImpl)App.Schedulers).UI = new System.Reactive.Concurrency.EventLoopScheduler();
        await SignInToSite();
        var fragment = Hosted(new CaseDetailsFragment(), new ObjectLink("c1", "C-1"));
        var comments = fragment.View.FindViewById<Button>(Resource.Id.case_comments_button);
        // The comments button stays hidden until the case has loaded, so its visibility is the
        // signal to tap it.
        await WaitFor(() => comments.Visibility == ViewStates.Visible);
        comments.PerformClick();
        // The popup is a child fragment with its own container id, and its view is null until the
        // fragment is created.
        await WaitFor(() => fragment.ChildFragmentManager.FindFragmentById(Resource.Id.case_comments_popup)?.View != null);
        var popup = fragment.ChildFragmentManager.FindFragmentById(Resource.Id.case_comments_popup).View;
        // Single requires the popup to have exactly one text field; SEND is found by its label
        // among the buttons.
        var input = Descendants(popup).OfType<EditText>().Single();
        var send = Descendants(popup).OfType<Button>().Single(x => x.Text == "SEND");
        var before = input.Enabled;

        // The form itself takes the tap, as the disabled field does not.
        Descendants(popup).OfType<FormWithAttachmentsView>().Single().PerformClick();
        // Enabling the field follows the tap asynchronously, so started is read only after the
        // wait.
        await WaitFor(() => input.Enabled);
        var started = input.Enabled;
        input.Text = "Hamstring, as ever";
        send.PerformClick();
        // The field is cleared and SEND is disabled only after the publish answer, so a single
        // wait covers both.
        await WaitFor(() => input.Text == string.Empty && !send.Enabled);

        return $"field enabled {before}, after a tap {started} / after the post: field empty {input.Text == string.Empty}, SEND enabled {send.Enabled}";
    }

    [Fact]
    public void MyCaseLog_APostedCase_ShowsItsPrivacy_AndOpensByItsGuid()
    {
        // The owned list gives case 33 with Guid g-33, and the case is routed only under that
        // Guid, so the row must open it by Guid; SharingStatus 3 is expected to read Community.
        _routes["GET /5/api/cases/v2/owned"] = "[{\"Id\":33,\"Guid\":\"g-33\",\"Title\":\"Meniscal tear\",\"SharingStatus\":3,\"CaseStatus\":1,\"CreatedAt\":\"2026-12-14T00:00:00Z\"}]";
        _routes["GET /5/api/cases/g-33"] = "{\"Id\":\"33\",\"Code\":\"C33\",\"Diagnosis\":\"Meniscal tear\",\"Images\":[],\"Videos\":[],\"Procedures\":[],\"LinkedPolls\":[],\"Layout\":{\"Outcomes\":[]}}";
        // User attributes are keyed by the numeric Id 33 that the case body carries.
        _routes["GET /5/api/content/Case/33/userattributes"] = "{}";
        _requests.Clear();

        var shown = ChildProcess.Run(typeof(CaseArticleScreensTests), nameof(PostedCaseOpened), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("Community / C33 Meniscal tear", shown);
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/cases/g-33"));
    }

    /// <summary>
    /// My Case Log as the Cases section opens it, its row's privacy, then the case its row opens.
    /// </summary>
    internal static async Task<string> PostedCaseOpened()
    {
        await SignInToSite();
        // Pushing the view model lets the app choose the activity that hosts it, so Fragments
        // searches every launched FragmentActivity.
        ObjectFactory.Instance.Get<INavigationService>().Push<MyCaseLogViewModel>();
        MyCaseLogFragment log = null;
        await WaitFor(() => (log = Fragments().OfType<MyCaseLogFragment>().FirstOrDefault()) != null);
        var rows = Descendants(log.View).OfType<RecyclerView>().First();
        // Rows are bound asynchronously; the first one is ready when its texts include the privacy
        // label.
        await WaitFor(() => rows.ChildCount > 0 && Texts(rows.GetChildAt(0)).Contains("Community"));

        rows.GetChildAt(0).PerformClick();
        CaseDetailsFragment opened = null;
        // The property pattern waits for a CaseDetailsFragment whose case has loaded, not just one
        // that has been created.
        await WaitFor(() => (opened = Fragments().OfType<CaseDetailsFragment>().FirstOrDefault()) is { ViewModel.Case: not null });

        return $"{Texts(rows.GetChildAt(0)).Single(x => x == "Community")} / {opened.ViewModel.Title} {opened.ViewModel.Case.Diagnosis}";
    }

    /// <summary>
    /// Sets the parameters before the fragment is added, then launches a bare FragmentActivity and
    /// adds the fragment to its content view.
    /// </summary>
    private static T Hosted<T>(T fragment, object parameters) where T : Fragment, IWithParametersByReference
    {
        fragment.SetParametersReference(parameters);
        var activity = (FragmentActivity)Instrumentation.Current.Launch(typeof(FragmentActivity), new Intent());
        activity.SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();
        return fragment;
    }

    /// <summary>
    /// Collects every fragment, nested ones included, from every launched FragmentActivity.
    /// </summary>
    private static IEnumerable<Fragment> Fragments() =>
        Instrumentation.Current.Activities.OfType<FragmentActivity>().SelectMany(x => All(x.SupportFragmentManager));

    /// <summary>
    /// Depth first: each fragment, then the whole tree under its ChildFragmentManager.
    /// </summary>
    private static IEnumerable<Fragment> All(FragmentManager manager) =>
        manager.Fragments.SelectMany(x => new[] { x }.Concat(All(x.ChildFragmentManager)));
}
