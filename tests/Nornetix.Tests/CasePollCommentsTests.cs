/*
 * Drives a voted poll's comments on a case screen end to end and checks both what the screen
 * showed and what it sent. The constructor registers canned API responses for the case, poll 9,
 * its comment count and list, and the draft and publish calls, and it wraps the host so the
 * membership request grants PostComments. The fact runs PollCommentPosted in a networked child
 * process pointed at this listener. That method signs in, opens case g42, opens the voted poll's
 * panel and reads the comments button. It then posts a comment in the popup and returns one
 * summary string, which the fact compares; the fact also checks the recorded draft body.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Features.Cases;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments.Case.Polls;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// A case's voted poll's comments on 001's case screen, run in a process started as the app starts,
/// the API at the test's listener.
/// </summary>
[Collection("App")]
public class CasePollCommentsTests : ScreenJobsHost
{
    /// <summary>
    /// The ID and TEXT placeholders are filled with string.Replace, which is case-sensitive, so the
    /// template's own "Id" keys are untouched; Replace("ID", "501") yields the number 501 in the Id
    /// slot.
    /// </summary>
    private const string Comment = "{\"Id\":ID,\"Text\":\"TEXT\",\"Date\":\"2026-12-14T09:00:00Z\",\"Author\":{\"Id\":\"2\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\"},\"Rating\":{\"Value\":{\"Score\":0,\"VotesCount\":0}}}";

    public CasePollCommentsTests(AppHost host) : base(host)
    {
        // LinkedPolls marks poll 9 as voted, which is the state in which the test waits for the
        // voted-poll fragment.
        _routes["GET /5/api/cases/g42"] = "{\"Id\":\"42\",\"Code\":\"C42\",\"Diagnosis\":\"Meniscal tear\",\"Images\":[],\"Videos\":[],\"Procedures\":[],\"LinkedPolls\":[{\"Id\":\"9\",\"Voted\":true,\"Responses\":5}],\"Layout\":{\"Outcomes\":[]}}";
        _routes["GET /5/api/content/Case/42/userattributes"] = "{\"IsTagged\":false}";
        _routes["GET /5/api/poll/9"] = "{\"Id\":\"9\",\"Definition\":{\"Question\":\"Graft?\",\"Options\":[{\"Id\":1,\"Text\":\"Auto\"},{\"Id\":2,\"Text\":\"Allo\"}]},\"Voted\":true," +
            "\"Voting\":{\"PollId\":\"9\",\"Votes\":[{\"OptionId\":1,\"Count\":3,\"Total\":5,\"IsCurrentUserChoice\":true},{\"OptionId\":2,\"Count\":2,\"Total\":5}]}}";
        // This Total of 2 is what the comments button shows as "Comments (2)" before the post.
        _routes["GET /5/api/polls/9/comments/count"] = "{\"Total\":2}";
        _routes["GET /5/api/polls/9/comments"] = $"{{\"Total\":2,\"Comments\":[{Comment.Replace("ID", "1").Replace("TEXT", "Auto, surely")},{Comment.Replace("ID", "2").Replace("TEXT", "Allo at his age")}]}}";
        // The draft's Id 501 must match the publish route's path, because publishing is addressed
        // by the id the draft returned.
        _routes["POST /5/api/comments/draft"] = "{\"Id\":501}";
        _routes["POST /5/api/comments/501/publish"] = Comment.Replace("ID", "501").Replace("TEXT", "Auto, with a brace");
        // The previous responder is kept so every path except membership still falls through to
        // the routes above.
        var respond = _host.Respond;
        // The member may post comments.
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/membership"
            ? (200, "{\"Permissions\":[\"PostComments\"]}")
            : respond(request, body);
    }

    [Fact]
    public void VotedPoll_ItsComments_OpenWithTheirCount_AndACommentPostedForThePollIsCounted()
    {
        // Clearing first leaves only this run's requests, so Single below finds exactly one draft.
        _requests.Clear();

        // The BaseUrl entry points the child process's API at this test's listener; the child
        // returns PollCommentPosted's string.
        var shown = ChildProcess.Run(typeof(CasePollCommentsTests), nameof(PollCommentPosted), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("Comments (2): Auto, surely | Allo at his age / after the post: Comments (3)", shown);
        // Recorded requests read "METHOD path body", and Split(' ', 3)[2] keeps the whole JSON
        // body even when it contains spaces.
        var draft = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/comments/draft")).Split(' ', 3)[2]);
        Assert.Equal(("9", (int)ItemType.Poll, "Auto, with a brace"), ((string)draft["Target"]["Id"], (int)draft["Target"]["Type"], (string)draft["Text"]));
    }

    /// <summary>
    /// The case's poll panel opened on its voted poll, its comments button tapped, a comment typed
    /// and sent in the popup.
    /// </summary>
    internal static async Task<string> PollCommentPosted()
    {
        // The thread's updates go one at a time, as on Android's main thread.
        ((App.SchedulersImpl)App.Schedulers).UI = new System.Reactive.Concurrency.EventLoopScheduler();
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowCase(new ObjectLink("g42", "C42"));
        // Waiting until Load is no longer Running makes the polls button act on a fully loaded
        // case.
        var page = await Shown<CaseDetailsFragment>(x => x.ViewModel.Case != null && x.ViewModel.Load.State != AsyncOperationState.Running);
        page.View.FindViewById(Resource.Id.case_polls_button).PerformClick();
        var voted = await Shown<CasePollVotedFragment>(x => x.View != null && x.ViewModel.IsLoaded);
        var comments = voted.View.FindViewById<Button>(Resource.Id.poll_comments);
        // The count fetched for the voted poll.
        await WaitFor(() => comments.Text == "Comments (2)");
        var counted = comments.Text;

        comments.PerformClick();
        // Waiting for a comment's text, not just the view, makes sure the thread list has arrived.
        var popup = await Shown<CommentsPopupFragment>(x => x.View != null && Texts(x.View).Contains("Allo at his age"));
        // Where is deferred, so this prefix filter for the comment bodies runs only when the
        // return line joins it.
        var thread = Texts(popup.View).Where(x => x.StartsWith("Au") || x.StartsWith("Al"));
        // The input is enabled only after this tap takes effect, hence the wait before typing.
        Descendants(popup.View).OfType<FormWithAttachmentsView>().Single().PerformClick();
        var input = Descendants(popup.View).OfType<EditText>().Single();
        await WaitFor(() => input.Enabled);
        input.Text = "Auto, with a brace";
        Descendants(popup.View).OfType<Button>().Single(x => x.Text == "SEND").PerformClick();
        // The button counts the published comment, moving from 2 to 3.
        await WaitFor(() => comments.Text == "Comments (3)");

        return $"{counted}: {string.Join(" | ", thread)} / after the post: {comments.Text}";
    }

    private static async Task<T> Shown<T>(Func<T, bool> ready) where T : Fragment
    {
        T shown = null;
        // The lambda assigns the first ready fragment of type T found in any activity's fragment
        // tree, and WaitFor polls until it is not null.
        await WaitFor(() => (shown = Instrumentation.Current.Activities.OfType<FragmentActivity>().SelectMany(x => All(x.SupportFragmentManager)).OfType<T>().FirstOrDefault(ready)) != null);
        return shown;
    }

    /// <summary>
    /// Flattens depth first: each fragment comes right before its children from
    /// ChildFragmentManager, at any nesting depth.
    /// </summary>
    private static IEnumerable<Fragment> All(FragmentManager manager) =>
        manager.Fragments.SelectMany(x => new[] { x }.Concat(All(x.ChildFragmentManager)));
}
