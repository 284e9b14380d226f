/*
 * Tests the question bank's screens, topics, notes and highlights, smart learning and offline
 * topics. Each scenario runs in a child process whose BaseUrl is the test host, and screens are
 * opened through the navigation service. Each test puts JSON answers into _routes or wraps
 * _host.Respond for routes whose answer depends on the request, clears _requests when it checks
 * what was sent, runs a scenario by name, and compares the string it returns. The scenarios use
 * three helpers here: Top returns the newest fragment of the last activity without waiting, Next
 * waits for a different, resumed fragment, and Row climbs from a text to its list row. Shown names
 * the activity, fragment and view model on screen.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using Newtonsoft.Json.Linq;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Topics;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Topics;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// 001's screens of the question bank, topics' extras, notes, offline content and smart learning, hosted as
/// ScreenJobsHost hosts them; where a service builds the site's URLs from the app's host setting,
/// the screens run in a process started with it, opened through the app's own navigation.
/// </summary>
[Collection("App")]
public class QBankScreensTests : ScreenJobsHost
{
    /// <summary>
    /// All setup comes from ScreenJobsHost. Each test adds its own routes.
    /// </summary>
    public QBankScreensTests(AppHost host) : base(host)
    {
    }

    /// <summary>
    /// Unlike the profile tests, only BaseUrl is passed to the child.
    /// </summary>
    private string RunChild(string scenario) =>
        ChildProcess.Run(typeof(QBankScreensTests), scenario, network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

    [Fact]
    public void PersonalTest_FromTheQBankHome_FilteredNamedAndCreated_StartsAndOpensItsRun()
    {
        // One Specialties filter with an All choice and two options, named "9" and "12". The
        // checkboxes show the titles, and requests carry the names.
        _routes["GET /5/api/questions/lookup/options"] = "{\"Filters\":[{\"Name\":\"Specialties\",\"DisplayName\":\"Specialties\",\"Type\":1," +
            "\"Selection\":{\"Type\":2,\"All\":{\"Title\":\"All specialties\",\"Type\":2},\"Options\":[{\"Name\":\"9\",\"Title\":\"Orthopaedics\",\"Accessible\":true},{\"Name\":\"12\",\"Title\":\"Sports Medicine\",\"Accessible\":true}]}}]}";
        // Every count request gets 12. The filter screen's total is expected to read "12
        // Questions".
        _routes["POST /5/api/questions/lookup/counting"] = "{\"MatchAllCount\":12}";
        _routes["POST /5/api/testdefinitions/personal"] = "{\"TestCode\":\"P-7\"}";
        _routes["POST /5/api/tests/P-7/start"] = "{\"TestCode\":\"P-7\",\"TestName\":\"Knee\",\"Questions\":[],\"Answers\":[]}";
        // Requests left over from earlier tests would break the Single and Last lookups below.
        _requests.Clear();

        var shown = RunChild(nameof(PersonalTest));

        // The filter's choices (All first), the counted total, and the run screen that opened: the
        // activity, then its last fragment, then that fragment's view model.
        Assert.Equal("All specialties Orthopaedics Sports Medicine / 12 Questions / UniversalFragmentHostActivity > TestRunFragment > TestRunViewModel", shown);
        // A logged request splits on its first two spaces into method, path and body. Index 2 is
        // the JSON body.
        var counted = JObject.Parse(_requests.Last(x => x.StartsWith("POST /5/api/questions/lookup/counting")).Split(' ', 3)[2]);
        // After Orthopaedics is picked, the last count request filters on that option's name, "9",
        // alone.
        Assert.Equal(new[] { "9" }, counted["Filters"]["Specialties"].Select(x => (string)x));
        var created = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/testdefinitions/personal")).Split(' ', 3)[2]);
        // The created definition carries the typed name, a bundle size of 5, Testing as its
        // execution mode, and the picked specialty.
        Assert.Equal(("Knee", 5, (int)Nornetix.Core.Data.QBank.TestExecutionMode.Testing, "9"),
            ((string)created["TestName"], (int)created["QuestionsBundle"]["Size"], (int)created["ExecutionMode"], (string)created["QuestionsBundle"]["QuestionsLookup"]["Filters"]["Specialties"][0]));
        // The run is opened only after the start request for the returned code P-7 has been made.
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/tests/P-7/start"));
    }

    /// <summary>
    /// The QBank home's Create Personal Test, Orthopaedics picked, Next; then the test's name and
    /// Testing Mode, Create; and the screen that opens.
    /// </summary>
    internal static Task<string> PersonalTest() => MediaScreensTests.OnMainThread(async () =>
    {
        var filter = await PersonalTestFilter();
        // The options are added one by one once loaded: the last one there.
        await WaitFor(() => Descendants(filter.View).OfType<CheckBox>().Any(x => x.Text == "Sports Medicine"));
        var options = string.Join(" ", Descendants(filter.View).OfType<CheckBox>().Select(x => x.Text));
        Descendants(filter.View).OfType<CheckBox>().Single(x => x.Text == "Orthopaedics").PerformClick();
        var next = Descendants(filter.View).OfType<Button>().Single(x => x.Text == "Next");
        var total = filter.View.FindViewById<TextView>(Resource.Id.question_filter_total);
        // Next is enabled and the total set only after the count request has been answered.
        await WaitFor(() => next.Enabled && total.Text != string.Empty);
        var counted = total.Text;
        next.PerformClick();

        // The screen for the test's properties opens over the filter screen.
        var properties = await Next(filter);
        Descendants(properties.View).OfType<RadioButton>().Single(x => x.Text == "Testing Mode").PerformClick();
        properties.View.FindViewById<EditText>(Resource.Id.personal_test_name).Text = "Knee";
        properties.View.FindViewById<Button>(Resource.Id.personal_test_create).PerformClick();
        // The test waits until the top activity's last fragment is no longer the properties
        // screen, meaning the run has opened.
        await WaitFor(() => Instrumentation.Current.Activities.Last() is FragmentActivity run && run.SupportFragmentManager.Fragments.LastOrDefault() is { } shown && shown != properties);

        return $"{options} / {counted} / {Shown()}";
    });

    /// <summary>
    /// Signed in, the QBank home's Create Personal Test touched: the filter screen it opens.
    /// </summary>
    private static async Task<Fragment> PersonalTestFilter()
    {
        // Signs in before navigating, so the home and its routes see the user.
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowQBankHome();
        // Top does not wait, so the home fragment must already be listed when ShowQBankHome
        // returns. The text wait below is for its contents.
        var home = Top<Fragment>();
        await WaitFor(() => Descendants(home.View).OfType<TextView>().Any(x => x.Text == "Create Personal Test"));
        // Row climbs to the list row, whose click opens the filter screen.
        Row(home.View, "Create Personal Test").PerformClick();
        // Returns once a different fragment is resumed on top.
        return await Next(home);
    }

    [Fact]
    public void TestMaster_ATappedTestOpensOnce_AndNotAgainWhenTheMasterComesBack()
    {
        // One personal test, P-2, and empty group tests. Together with the summary route this is
        // what the master loads.
        _routes["GET /5/api/users/u7/tests/personal"] = "{\"Total\":1,\"Items\":[{\"TestCode\":\"P-2\",\"TestName\":\"Hip basics\",\"Kind\":0,\"ExamType\":0,\"StateSnapshot\":{\"State\":0}}]}";
        _routes["GET /5/api/users/u7/tests/group"] = "{\"Total\":0,\"Items\":[]}";
        _routes["GET /5/api/users/u7/questionssummary"] = "{\"PercentCorrect\":50}";
        _routes["GET /5/api/tests/P-2"] = "{\"TestCode\":\"P-2\",\"TestName\":\"Hip basics\"}";
        // The start-up answer asks for confirmation, so tapping the test opens the code
        // confirmation screen.
        _routes["GET /5/api/teststartup"] = "[{\"TestCode\":\"P-2\",\"RequireConfirmation\":true,\"Test\":{\"TestCode\":\"P-2\"}}]";

        var shown = RunChild(nameof(TestMasterLeft));

        // First the screen the tap opened, then the master again once that screen has been left.
        // It is not opened a second time.
        Assert.Equal("TestCodeConfirmationFragment / PersonalTestMasterFragment", shown);
    }

    /// <summary>
    /// The test master, its test tapped, and the opened test's screen left as the back key leaves
    /// it: ended, and the master's screen back in front.
    /// </summary>
    internal static async Task<string> TestMasterLeft()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowQbankPersonalTestmaster();
        var master = Top<Fragment>();
        await WaitFor(() => Descendants(master.View).OfType<TextView>().Any(x => x.Text == "Hip basics"));
        Row(master.View, "Hip basics").PerformClick();
        var test = await Next(master);
        // The master's screen is stopped once the test's shows, before it is brought back.
        await WaitFor(() => !master.Lifecycle.CurrentState.IsAtLeast(AndroidX.Lifecycle.Lifecycle.State.Started));

        // Finishing the activity and handing control back to the master's activity mimics the back
        // key.
        test.Activity.Finish();
        EndAndReturn(test.Activity, master.Activity);
        // Gives the master time to resume. A second opening of the test would show here as a
        // different top fragment.
        await Task.Delay(500);

        // Top reads the top activity again, so after the return it is expected to be the master's
        // fragment.
        return $"{test.GetType().Name} / {Top<Fragment>().GetType().Name}";
    }

    [Fact]
    public void StandaloneQuestion_AnsweredAndItsExplanationOpened_SendsTheAnswer_AndShowsTheCorrectOption()
    {
        // The correct answer is option 2. The explanation text is expected once the answer has
        // been given.
        _routes["GET /5/api/questions/q101"] = "{\"QuestionReference\":\"q101\",\"Identifier\":101,\"Answer\":2,\"Discussion\":\"A tear of the ACL.\",\"QuestionNotes\":[]," +
            "\"Body\":{\"QuestionText\":\"Which ligament?\",\"Images\":[],\"Videos\":[],\"AnswerOptions\":[{\"OptionNumber\":1,\"OptionText\":\"PCL\"},{\"OptionNumber\":2,\"OptionText\":\"ACL\"}]}}";
        // The answer is sent by PUT. An empty JSON object is enough of a reply.
        _routes["PUT /5/api/questions/q101/response"] = "{}";
        _requests.Clear();

        var shown = RunChild(nameof(StandaloneQuestion));

        // Options show a letter and their text. After answering, the correct option, B, gains a
        // check mark and the explanation is Visible.
        Assert.Equal("Which ligament? / A. PCL | B. ACL / B. ACL \u2713 / A tear of the ACL. Visible", shown);
        var answer = JObject.Parse(_requests.Single(x => x.StartsWith("PUT /5/api/questions/q101/response")).Split(' ', 3)[2]);
        // The body carries the chosen option number, 2, and a typed flag of false.
        Assert.Equal((2, false), ((int)answer["answer"], (bool)answer["typed"]));
    }

    /// <summary>
    /// A question opened by its link, its second option chosen and its explanation opened.
    /// </summary>
    internal static async Task<string> StandaloneQuestion()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowQuestion(new Nornetix.Core.Data.Common.ObjectLink("q101", "QID 101"));
        var question = Top<Fragment>();
        // The options are looked up again on each call, because the view can rebind its radio
        // buttons after answering.
        RadioButton[] Options() => Descendants(question.View).OfType<RadioButton>().ToArray();
        // Two options mean the question has loaded and been bound.
        await WaitFor(() => Options().Length == 2);
        var text = question.View.FindViewById<TextView>(Resource.Id.question_text).Text;
        var before = string.Join(" | ", Options().Select(x => x.Text));

        // Index 1 is the second option, B. ACL.
        Options()[1].PerformClick();
        var response = question.View.FindViewById<Button>(Resource.Id.button_response);
        // The response button appears only after an option is chosen.
        await WaitFor(() => response.Visibility == ViewStates.Visible);
        response.PerformClick();
        var discussion = question.View.FindViewById<TextView>(Resource.Id.question_discussion);
        // The explanation shows at once; the answer is sent after it, its reply kept as the question's count.
        await WaitFor(() => discussion.Visibility == ViewStates.Visible && Options()[1].Text.EndsWith("\u2713")
            && ((Nornetix.UI.Droid.Features.QBank.StandaloneQuestionFragment)question).ViewModel.QuestionCount != null);

        return $"{text} / {before} / {Options()[1].Text} / {discussion.Text} {discussion.Visibility}";
    }

    [Fact]
    public void TopicBundle_OpensAtTheTopic_AmongItsChaptersTopics_ShowingItsTitleAndQuestions_AndSwipingRetitlesIt()
    {
        // One chapter with two topics, in the order t1 and t2. Opening t2 is expected to land on
        // page index 1.
        _routes["GET /5/api/topicmap"] = "{\"Categories\":[{\"Specialty\":{\"Id\":\"9\",\"Title\":\"Orthopaedics\"},\"Sections\":[{\"Title\":\"Knee\"," +
            "\"Chapters\":[{\"Title\":\"Ligaments\",\"Topics\":[{\"Id\":\"t1\",\"Title\":\"ACL\"},{\"Id\":\"t2\",\"Title\":\"PCL\"}]}]}]}]}";
        _routes["GET /5/api/topics/t1"] = "{\"Id\":\"t1\",\"Title\":\"ACL\",\"PrimaryImages\":[],\"TopicNotes\":[]}";
        _routes["GET /5/api/topics/t2"] = "{\"Id\":\"t2\",\"Title\":\"PCL\",\"PrimaryImages\":[],\"TopicNotes\":[]}";
        _routes["GET /5/api/comments/range"] = "{\"Comments\":[],\"Total\":0}";
        // Both topics get the same user attributes.
        _routes["GET /5/api/content/Topic/t1/userattributes"] = _routes["GET /5/api/content/Topic/t2/userattributes"] = "{\"Progress\":0}";
        // Only t2 has a question. It appears on t2's page.
        _routes["GET /5/api/topics/t2/questions"] = "{\"Total\":1,\"Items\":[{\"Identifier\":102,\"InScope\":true,\"Question\":{\"QuestionReference\":\"q102\",\"Identifier\":102," +
            "\"QuestionNotes\":[],\"Body\":{\"QuestionText\":\"Which ligament?\",\"Images\":[],\"Videos\":[],\"AnswerOptions\":[]}}}]}";
        _requests.Clear();

        var shown = RunChild(nameof(TopicBundle));

        // Opened with two pages at index 1 under PCL's title. PCL's page shows its question with
        // no overlay left. After moving to page 0, the bundle's index and title are ACL's.
        Assert.Equal("2 pages at 1 PCL / PCL: Which ligament?, overlay False / at 0 ACL", shown);
        // The bundle's pages are built from the topic map.
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/topicmap"));
        // Each page loads its topic.
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/topics/t2"));
    }

    /// <summary>
    /// A topic opened as the app opens one (its bundle), then the page before it.
    /// </summary>
    internal static async Task<string> TopicBundle()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowTopic(new Nornetix.Core.Data.Common.ObjectLink("t2", "PCL"));
        var bundle = (TopicsBundleFragment)Top<Fragment>();
        var pager = bundle.View.FindViewById<ViewPager>(Resource.Id.topics_pager);
        // The adapter is set and the pager moved to t2's page only once the map has loaded.
        await WaitFor(() => pager.Adapter != null && pager.CurrentItem == 1);
        // The bundle's title follows the page it is on.
        var opened = $"{pager.Adapter.Count} pages at {pager.CurrentItem} {bundle.NavigationItem.Title}";
        // The shown page's topic is loaded before the swipe.
        await WaitFor(() => bundle.ChildFragmentManager.Fragments.OfType<TopicFragment>().Any(x => x.ViewModel?.Topic?.Id == "t2"));
        // The page shows its title and its question, and no load's overlay is left over the bundle.
        var page = bundle.ChildFragmentManager.Fragments.OfType<TopicFragment>().Single(x => x.ViewModel.Topic?.Id == "t2");
        // The text of the first question inside t2's questions container. It is null until the
        // questions are bound.
        string Question() => Descendants(page.View.FindViewById(Resource.Id.questions)).OfType<TextView>().FirstOrDefault(x => x.Id == Resource.Id.question_text)?.Text;
        // A view with the state overlay's id anywhere in the bundle means a loading or error
        // overlay is still showing.
        bool Overlay() => Descendants(bundle.View).Any(x => x.Id == Resource.Id.state_overlay);
        await WaitFor(() => !string.IsNullOrEmpty(Question()) && !Overlay());
        var shown = $"{page.View.FindViewById<TextView>(Resource.Id.title).Text}: {Question()}, overlay {Overlay()}";

        // Moves straight to page 0 without animation. The bundle's index and title are read right
        // after, with no wait.
        pager.SetCurrentItem(0, false);

        return $"{opened} / {shown} / at {bundle.ViewModel.Bundle.Index.Value} {bundle.NavigationItem.Title}";
    }

    [Fact]
    public void NotesAndHighlights_ListsTheNotes_AndTheHighlightsSegmentListsTheHighlights()
    {
        // One answer for each segment, chosen by notesIsRequired: "True" gives two notes and
        // anything else gives one highlight.
        var respond = _host.Respond;
        _host.Respond = (request, body) =>
        {
            // The earlier responder is still called for every request, and its answer is then
            // replaced on this path.
            var recorded = respond(request, body);
            if (request.Url.AbsolutePath != "/5/api/notesandhighlights")
                return recorded;
            return (200, System.Web.HttpUtility.ParseQueryString(request.Url.Query)["notesIsRequired"] == "True"
                ? "{\"Total\":2,\"Items\":[{\"NoteId\":1,\"IsNote\":true,\"NoteType\":1,\"SubSpecialtyName\":\"Knee\",\"TopicTitle\":\"ACL\",\"Text\":\"Check the graft\",\"ActionDate\":\"2026-11-02T10:00:00Z\"}," +
                    "{\"NoteId\":2,\"IsNote\":true,\"NoteType\":1,\"SubSpecialtyName\":\"Hip\",\"Text\":\"Ask about FAI\",\"ActionDate\":\"2026-11-03T10:00:00Z\"}]}"
                : "{\"Total\":1,\"Items\":[{\"NoteId\":3,\"IsHighlight\":true,\"NoteType\":1,\"SubSpecialtyName\":\"Knee\",\"HighlightText\":\"tear\",\"ActionDate\":\"2026-11-04T10:00:00Z\"}]}");
        };
        _requests.Clear();

        var shown = RunChild(nameof(NotesAndHighlights));

        // The notes list shows a count of 2 and two rows of path and text. The Highlights segment
        // shows a count of 1 and one row.
        Assert.Equal("2: Knee / ACL Check the graft | Hip Ask about FAI / 1: Knee tear", shown);
        var asked = _requests.Where(x => x.StartsWith("GET /5/api/notesandhighlights")).Select(x => Query(x, "notesIsRequired", "take")).ToArray();
        // Each segment makes one request: notes first with True, then highlights with False, both
        // asking for 8 items.
        Assert.Equal(new[] { ("True", "8"), ("False", "8") }, asked);
    }

    /// <summary>
    /// Notes and highlights opened as the account menu opens them, then its Highlights segment.
    /// </summary>
    internal static async Task<string> NotesAndHighlights()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowNotesAndHighlights();
        var notes = Top<Fragment>();
        var list = notes.View.FindViewById<RecyclerView>(Resource.Id.notes_list);
        var count = notes.View.FindViewById<TextView>(Resource.Id.notes_count);
        // Only the list's direct children that hold a note text are counted as rows. Each row is
        // read as its path and its text.
        string Rows() => string.Join(" | ", Descendants(list).Where(x => x.FindViewById<TextView>(Resource.Id.note_text) is { } text && x.Parent == list)
            .Select(x => $"{x.FindViewById<TextView>(Resource.Id.note_path).Text} {x.FindViewById<TextView>(Resource.Id.note_text).Text}"));
        // A count of 2 alone could come before the rows are bound. Waiting for the second row's
        // "Hip" makes sure both rows are there.
        await WaitFor(() => count.Text == "2" && Rows().Contains("Hip"));
        var listed = $"{count.Text}: {Rows()}";

        // Switching segments makes a new request with notesIsRequired set to False.
        Descendants(notes.View).OfType<RadioButton>().Single(x => x.Text == "Highlights").PerformClick();
        await WaitFor(() => count.Text == "1" && Rows().Contains("tear"));

        return $"{listed} / {count.Text}: {Rows()}";
    }

    [Fact]
    public void TopicQuestion_AnsweredAndItsExplanationOpened_SendsTheAnswer_AndShowsItsResult()
    {
        _routes["GET /5/api/topicmap"] = "{\"Categories\":[{\"Specialty\":{\"Id\":\"9\",\"Title\":\"Orthopaedics\"},\"Sections\":[{\"Title\":\"Knee\"," +
            "\"Chapters\":[{\"Title\":\"Ligaments\",\"Topics\":[{\"Id\":\"t1\",\"Title\":\"ACL\"},{\"Id\":\"t2\",\"Title\":\"PCL\"}]}]}]}]}";
        _routes["GET /5/api/topics/t1"] = "{\"Id\":\"t1\",\"Title\":\"ACL\",\"PrimaryImages\":[],\"TopicNotes\":[]}";
        _routes["GET /5/api/topics/t2"] = "{\"Id\":\"t2\",\"Title\":\"PCL\",\"PrimaryImages\":[],\"TopicNotes\":[]}";
        _routes["GET /5/api/comments/range"] = "{\"Comments\":[],\"Total\":0}";
        _routes["GET /5/api/content/Topic/t1/userattributes"] = _routes["GET /5/api/content/Topic/t2/userattributes"] = "{\"Progress\":0}";
        // Option 1 (PCL) is correct here. The discussion is expected once it has been answered.
        _routes["GET /5/api/topics/t2/questions"] = "{\"Total\":1,\"Items\":[{\"Identifier\":102,\"InScope\":true,\"Question\":{\"QuestionReference\":\"q102\",\"Identifier\":102,\"Answer\":1," +
            "\"Discussion\":\"The drawer test checks the PCL.\",\"QuestionNotes\":[],\"Body\":{\"QuestionText\":\"Which ligament?\",\"Images\":[],\"Videos\":[]," +
            "\"AnswerOptions\":[{\"OptionNumber\":1,\"OptionText\":\"PCL\"},{\"OptionNumber\":2,\"OptionText\":\"ACL\"}]}}}]}";
        // The reply's count fills the question's count, which the scenario waits for.
        _routes["PUT /5/api/questions/q102/response"] = "{\"Count\":1}";
        _requests.Clear();

        var shown = RunChild(nameof(TopicQuestion));

        // The first option, A, is the correct one and shows the check mark.
        Assert.Equal("Which ligament? / A. PCL | B. ACL / A. PCL \u2713 / The drawer test checks the PCL.", shown);
        var answer = JObject.Parse(_requests.Single(x => x.StartsWith("PUT /5/api/questions/q102/response")).Split(' ', 3)[2]);
        // The chosen option number is 1.
        Assert.Equal(1, (int)answer["answer"]);
    }

    /// <summary>
    /// A topic's page as its bundle opens it: its question's first option chosen and the
    /// explanation opened.
    /// </summary>
    internal static async Task<string> TopicQuestion()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowTopic(new Nornetix.Core.Data.Common.ObjectLink("t2", "PCL"));
        var bundle = (TopicsBundleFragment)Top<Fragment>();
        var pager = bundle.View.FindViewById<ViewPager>(Resource.Id.topics_pager);
        await WaitFor(() => pager.Adapter != null && pager.CurrentItem == 1);
        // Pages load their topics on their own, so the test waits until t2's page has its topic
        // before looking inside it.
        await WaitFor(() => bundle.ChildFragmentManager.Fragments.OfType<TopicFragment>().Any(x => x.ViewModel?.Topic?.Id == "t2"));
        var topic = bundle.ChildFragmentManager.Fragments.OfType<TopicFragment>().Single(x => x.ViewModel.Topic?.Id == "t2");
        // The question views sit inside the page's questions container. Every lookup below is
        // limited to it.
        var page = topic.View.FindViewById(Resource.Id.questions);
        RadioButton[] Options() => Descendants(page).OfType<RadioButton>().ToArray();
        await WaitFor(() => Options().Length == 2);
        var before = string.Join(" | ", Options().Select(x => x.Text));

        // Index 0 is A. PCL, the correct option.
        Options()[0].PerformClick();
        var response = page.FindViewById<Button>(Resource.Id.button_response);
        await WaitFor(() => response.Visibility == ViewStates.Visible);
        response.PerformClick();
        var discussion = page.FindViewById<TextView>(Resource.Id.question_discussion);
        // The explanation shows and the check mark is added before the answer's reply arrives.
        await WaitFor(() => discussion.Visibility == ViewStates.Visible && Options()[0].Text.EndsWith("\u2713"));
        // The answer sent has answered.
        await WaitFor(() => topic.ChildFragmentManager.Fragments.OfType<TopicQuestionFragment>().Any(x => x.ViewModel?.GetQuestion()?.QuestionCount != null));

        return $"{page.FindViewById<TextView>(Resource.Id.question_text).Text} / {before} / {Options()[0].Text} / {discussion.Text}";
    }

    [Fact]
    public void QuestionFilter_ChoosingAnOption_CountsTheQuestionsItKeeps()
    {
        // The same Specialties filter as the personal test.
        _routes["GET /5/api/questions/lookup/options"] = "{\"Filters\":[{\"Name\":\"Specialties\",\"DisplayName\":\"Specialties\",\"Type\":1," +
            "\"Selection\":{\"Type\":2,\"All\":{\"Title\":\"All specialties\",\"Type\":2},\"Options\":[{\"Name\":\"9\",\"Title\":\"Orthopaedics\",\"Accessible\":true},{\"Name\":\"12\",\"Title\":\"Sports Medicine\",\"Accessible\":true}]}}]}";
        var respond = _host.Respond;
        // The count depends on the request body. A body mentioning Sports Medicine's name "12"
        // gets 3, and any other body gets 12.
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/questions/lookup/counting"
            ? (200, $"{{\"MatchAllCount\":{(body.Contains("\"12\"") ? 3 : 12)}}}")
            : respond(request, body);

        var shown = RunChild(nameof(QuestionFilterCount));

        // 12 with no option picked, then 3 once Sports Medicine is checked.
        Assert.Equal("12 Questions / 3 Questions", shown);
    }

    /// <summary>
    /// The personal test's filter as the QBank home opens it, then Sports Medicine chosen.
    /// </summary>
    internal static async Task<string> QuestionFilterCount()
    {
        var filter = await PersonalTestFilter();
        var total = filter.View.FindViewById<TextView>(Resource.Id.question_filter_total);
        // The first total comes from the count made with no option picked.
        await WaitFor(() => total.Text == "12 Questions");
        var before = total.Text;
        await WaitFor(() => Descendants(filter.View).OfType<CheckBox>().Any(x => x.Text == "Sports Medicine"));

        Descendants(filter.View).OfType<CheckBox>().Single(x => x.Text == "Sports Medicine").PerformClick();
        // The test waits for a different total that still ends in "Questions", so the text is not
        // read in the middle of an update.
        await WaitFor(() => total.Text != before && total.Text.EndsWith("Questions"));

        return $"{before} / {total.Text}";
    }

    [Fact]
    public void PersonalPractice_SubmittedWithARightAndAWrongAnswer_ScoresThem()
    {
        // No filters, a count of 2, and a bundle of two questions. q1's answer is 2 (ACL) and q2's
        // is 1 (Drawer).
        _routes["GET /5/api/questions/lookup/options"] = "{\"Filters\":[]}";
        _routes["POST /5/api/questions/lookup/counting"] = "{\"MatchAllCount\":2}";
        _routes["POST /5/api/questions/lookup/bundle"] = "[{\"QuestionReference\":\"q1\",\"Identifier\":1,\"Answer\":2,\"QuestionNotes\":[],\"Body\":{\"QuestionText\":\"Which ligament?\",\"Images\":[],\"Videos\":[],\"AnswerOptions\":[{\"OptionNumber\":1,\"OptionText\":\"PCL\"},{\"OptionNumber\":2,\"OptionText\":\"ACL\"}]}}," +
            "{\"QuestionReference\":\"q2\",\"Identifier\":2,\"Answer\":1,\"QuestionNotes\":[],\"Body\":{\"QuestionText\":\"Which test?\",\"Images\":[],\"Videos\":[],\"AnswerOptions\":[{\"OptionNumber\":1,\"OptionText\":\"Drawer\"},{\"OptionNumber\":2,\"OptionText\":\"Lachman\"}]}}]";

        var shown = RunChild(nameof(PracticeScored));

        // B. ACL is right and B. Lachman is wrong, so 1 of 2 is correct, which is 50%, with 1
        // incorrect.
        Assert.Equal("50% | Correct: 1 of 2 | Incorrect: 1", shown);
    }

    /// <summary>
    /// A practice test built from the QBank home, its first question answered right and its
    /// second wrong, then submitted.
    /// </summary>
    internal static async Task<string> PracticeScored()
    {
        var filter = await PersonalTestFilter();
        var next = Descendants(filter.View).OfType<Button>().Single(x => x.Text == "Next");
        await WaitFor(() => next.Enabled);
        next.PerformClick();
        var properties = await Next(filter);
        // Created with the screen's defaults, with no name typed and no mode picked.
        properties.View.FindViewById<Button>(Resource.Id.personal_test_create).PerformClick();

        var run = await Next(properties);
        RadioButton Option(string text) => Descendants(run.View).OfType<RadioButton>().FirstOrDefault(x => x.Text == text);
        // Both questions are on the run's view. Waiting for the second question's option means
        // both are bound.
        await WaitFor(() => Option("B. Lachman") != null);
        Option("B. ACL").PerformClick();
        Option("B. Lachman").PerformClick();
        Descendants(run.View).OfType<Button>().First(x => x.Text == "SUBMIT").PerformClick();
        // The score text is filled in only after the submit has been scored.
        await WaitFor(() => Descendants(run.View).OfType<TextView>().Any(x => x.Id == Resource.Id.result_score && x.Text != string.Empty));
        TextView Result(int id) => Descendants(run.View).OfType<TextView>().First(x => x.Id == id);

        return $"{Result(Resource.Id.result_score).Text} | {Result(Resource.Id.result_correct).Text} | {Result(Resource.Id.result_incorrect).Text}";
    }

    [Fact]
    public void CreatedTest_OpenedByItsCode_ShowsItsNameAndSize()
    {
        // The start-up answer for code P-7 asks for confirmation and carries the test's name and
        // its question count of 15.
        _routes["GET /5/api/teststartup"] = "[{\"TestCode\":\"P-7\",\"RequireConfirmation\":true,\"Test\":{\"TestCode\":\"P-7\",\"TestName\":\"Ann learning test\",\"QuestionsCount\":15,\"ExecutionMode\":1}}]";
        _requests.Clear();

        var shown = RunChild(nameof(TestOpenedByCode));

        Assert.Equal("TestCodeConfirmationFragment: Ann learning test, 15 Questions", shown);
        // Query reads two keys. The same key is passed twice and only the first item is used: the
        // typed code, P-7.
        Assert.Equal("P-7", Query(_requests.Single(x => x.StartsWith("GET /5/api/teststartup")), "testCode", "testCode").Item1);
    }

    /// <summary>
    /// The test code's screen as the QBank home opens it, a code typed and Start.
    /// </summary>
    internal static async Task<string> TestOpenedByCode()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowQbankEnterTestCode();
        var startup = Top<Fragment>();
        // The code is typed by setting the text directly.
        startup.View.FindViewById<EditText>(Resource.Id.test_startup_code).Text = "P-7";
        startup.View.FindViewById<Button>(Resource.Id.test_startup_start).PerformClick();
        var confirmation = await Next(startup);
        // The confirmation shows its size only after the start-up answer arrives.
        await WaitFor(() => Descendants(confirmation.View).OfType<TextView>().Any(x => x.Text?.StartsWith("15 Questions") == true));
        var texts = Descendants(confirmation.View).OfType<TextView>().Select(x => x.Text).ToList();

        // Split(',')[0] keeps the text before the first comma of the size line, "15 Questions".
        return $"{confirmation.GetType().Name}: {texts.First(x => x == "Ann learning test")}, {texts.First(x => x.StartsWith("15 Questions")).Split(',')[0]}";
    }

    [Fact]
    public void NoteDeleted_SendsItsIdInTheBody_AndTheOtherNoteStays()
    {
        // The notes the server holds. A DELETE changes this list, so later reads answer with what
        // is left.
        var notes = new List<string>
        {
            "{\"NoteId\":1,\"IsNote\":true,\"NoteType\":1,\"SubSpecialtyName\":\"Knee\",\"Text\":\"Check the graft\",\"ActionDate\":\"2026-11-02T10:00:00Z\"}",
            "{\"NoteId\":2,\"IsNote\":true,\"NoteType\":1,\"SubSpecialtyName\":\"Hip\",\"Text\":\"Ask about FAI\",\"ActionDate\":\"2026-11-03T10:00:00Z\"}",
        };
        var respond = _host.Respond;
        _host.Respond = (request, body) =>
        {
            var recorded = respond(request, body);
            if (request.Url.AbsolutePath != "/5/api/notesandhighlights")
                return recorded;
            if (request.HttpMethod == "DELETE")
                notes.RemoveAll(x => x.StartsWith($"{{\"NoteId\":{(int)JObject.Parse(body)["NoteId"]},"));
            // Every request to the path, including the DELETE, is answered with the remaining
            // notes and their count.
            return (200, $"{{\"Total\":{notes.Count},\"Items\":[{string.Join(",", notes)}]}}");
        };
        _requests.Clear();

        var shown = RunChild(nameof(NoteDeleted));

        // Two notes before the delete. Afterwards one remains, the Hip note.
        Assert.Equal("2 / 1: Hip Ask about FAI", shown);
        var deleted = JObject.Parse(_requests.Single(x => x.StartsWith("DELETE /5/api/notesandhighlights")).Split(' ', 3)[2]);
        // The DELETE body names the note by id and type: NoteId 1, NoteType 1.
        Assert.Equal((1, 1), ((int)deleted["NoteId"], (int)deleted["NoteType"]));
    }

    /// <summary>
    /// Notes and highlights as the account menu opens them, the first note's delete confirmed.
    /// </summary>
    internal static async Task<string> NoteDeleted()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowNotesAndHighlights();
        var notes = Top<Fragment>();
        var list = notes.View.FindViewById<RecyclerView>(Resource.Id.notes_list);
        var count = notes.View.FindViewById<TextView>(Resource.Id.notes_count);
        string Rows() => string.Join(" | ", Descendants(list).Where(x => x.FindViewById<TextView>(Resource.Id.note_text) is { } text && x.Parent == list)
            .Select(x => $"{x.FindViewById<TextView>(Resource.Id.note_path).Text} {x.FindViewById<TextView>(Resource.Id.note_text).Text}"));
        await WaitFor(() => count.Text == "2" && Rows().Contains("Hip"));
        var before = count.Text;

        // The first delete button in the list belongs to the first row, the Knee note.
        Descendants(list).First(x => x.Id == Resource.Id.note_delete).PerformClick();
        // The confirmation dialog is found among the open windows. The last alert dialog is the
        // newest one.
        AndroidX.AppCompat.App.AlertDialog Confirmation() => WindowManagerGlobal.Instance.Windows.OfType<AndroidX.AppCompat.App.AlertDialog>().LastOrDefault();
        await WaitFor(() => Confirmation() != null);
        Confirmation().GetButton((int)Android.Content.DialogButtonType.Positive).PerformClick();
        // The test waits for the count and the rows to drop the deleted note.
        await WaitFor(() => count.Text == "1" && !Rows().Contains("Knee"));

        return $"{before} / {count.Text}: {Rows()}";
    }

    [Fact]
    public void NoteEdited_InItsRow_SavesItsTextAsANoteOfItsKind_AndTheRowShowsIt()
    {
        // One note, read both in the list and by its topic note id. Saving is expected to send its
        // TopicNoteId and TopicId.
        const string Note = "\"NoteId\":11,\"TopicNoteId\":11,\"TopicId\":1,\"IsNote\":true,\"NoteType\":1,\"SubSpecialtyName\":\"Knee\",\"TopicTitle\":\"ACL\",\"Text\":\"Check the graft\",\"ActionDate\":\"2026-11-02T10:00:00Z\"";
        var respond = _host.Respond;
        _host.Respond = (request, body) =>
        {
            var recorded = respond(request, body);
            // The list path and the note's own path always return the same note. Every other path
            // keeps the earlier answer.
            return request.Url.AbsolutePath switch
            {
                "/5/api/notesandhighlights" => (200, $"{{\"Total\":1,\"Items\":[{{{Note}}}]}}"),
                // The topic's note, read before it is saved.
                "/5/api/topicnote/11" => (200, $"{{{Note}}}"),
                _ => recorded,
            };
        };
        _requests.Clear();

        var shown = RunChild(nameof(NoteEdited));

        // The save button is Gone while the text is unchanged, Visible after the edit, and Gone
        // again once the note is saved.
        Assert.Equal("Check the graft Gone / Check the graft size Visible / Check the graft size Gone", shown);
        var saved = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/topicnote/update")).Split(' ', 3)[2]);
        // Exactly one update is posted, carrying the note's ids and the new text.
        Assert.Equal((11, 1, "Check the graft size"), ((int)saved["TopicNoteId"], (int)saved["TopicId"], (string)saved["Text"]));
    }

    /// <summary>
    /// Notes and highlights as the account menu opens them, the note's text edited in its row and saved.
    /// </summary>
    internal static async Task<string> NoteEdited()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowNotesAndHighlights();
        var notes = Top<Fragment>();
        var list = notes.View.FindViewById<RecyclerView>(Resource.Id.notes_list);
        EditText Text() => Descendants(list).OfType<EditText>().FirstOrDefault(x => x.Id == Resource.Id.note_text);
        // A row is read as its edit text followed by the visibility of the save button beside it.
        string Row() => $"{Text().Text} {((View)Text().Parent).FindViewById(Resource.Id.note_save).Visibility}";
        // The text is null until the row is bound. The ?. lets the wait keep polling.
        await WaitFor(() => Text()?.Text == "Check the graft");
        var before = Row();

        // Changing the text is expected to show the save button.
        Text().Text = "Check the graft size";
        var edited = Row();
        ((View)Text().Parent).FindViewById(Resource.Id.note_save).PerformClick();
        // The save button hides again once the save finishes.
        await WaitFor(() => Row().EndsWith("Gone"));

        return $"{before} / {edited} / {Row()}";
    }

    [Fact]
    public void SmartLearningSession_StartedFromTheDashboard_OpensTheSessionRun()
    {
        // The dashboard's targets: 30 minutes, with 6 spent.
        _routes["GET /5/api/userdashboard"] = "{\"Questions\":{\"ScheduledActivitiesCount\":5,\"CompletedActivitiesCount\":1},\"GeneticSessions\":{\"Statistics\":{\"TargetTime\":\"00:30:00\",\"TimeSpent\":\"00:06:00\"}}}";
        _routes["POST /5/api/smartlearning/sessions"] = "{\"Id\":\"s1\"}";
        _routes["GET /5/api/smartlearning/stats"] = "{\"TargetTime\":\"00:30:00\",\"TimeSpent\":\"00:06:00\"}";
        // The current item of session s1. Reading it is expected to fill the run's CurrentItem.
        _routes["GET /5/api/smartlearning/sessions/s1/items/current"] = "{\"Id\":\"101\",\"Type\":2}";
        var respond = _host.Respond;
        // A membership that allows smart learning and has it turned on, so the dashboard can offer
        // sessions.
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/membership"
            ? (200, "{\"Permissions\":[],\"Properties\":{\"SmartLearning\":{\"Allowed\":true,\"Enabled\":true}}}")
            : respond(request, body);
        _requests.Clear();

        var shown = RunChild(nameof(SmartLearningSession));

        // 6 of 30 minutes is 20 percent. The started session opens its run screen.
        Assert.Equal("06:00 of 30 min today, 20 percent / UniversalFragmentHostActivity > SessionRunFragment > SessionRunViewModel", shown);
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/smartlearning/sessions"));
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/smartlearning/sessions/s1/items/current"));
    }

    /// <summary>
    /// The landing of a member with smart learning, its Genetic mode chosen and a session started.
    /// </summary>
    internal static Task<string> SmartLearningSession() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        (await NavigationServiceExtensions.ResolveLandingPageNavigation())(ObjectFactory.Instance.Get<INavigationService>());
        // The dashboard is read without waiting, right after the landing navigation.
        var dashboard = Top<Nornetix.UI.Droid.Features.SmartLearning.UserDashboardFragment>();
        // The mode choices appear only after the dashboard has loaded.
        await WaitFor(() => dashboard.ViewModel.IsLoaded && Descendants(dashboard.View).OfType<RadioButton>().Any(x => x.Text == "Genetic"));
        Descendants(dashboard.View).OfType<RadioButton>().First(x => x.Text == "Genetic").PerformClick();
        // The start button appears only after a mode is chosen, so it is looked up again on each
        // poll.
        Button Start() => Descendants(dashboard.View).OfType<Button>().FirstOrDefault(x => x.Text == "Start session");
        await WaitFor(() => Start() != null);
        // The time line is the text containing " min today".
        var time = Descendants(dashboard.View).OfType<TextView>().First(x => x.Text?.Contains(" min today") == true).Text;

        Start().PerformClick();
        var run = (Nornetix.UI.Droid.Features.SmartLearning.GeneticsSessions.SessionRunFragment)await Next(dashboard);
        // The run is ready once its current item has been loaded from the session.
        await WaitFor(() => run.ViewModel?.CurrentItem != null);

        return $"{time} / {Shown()}";
    });

    [Fact]
    public void OfflineTopics_FromTheOfflineContentMenu_DownloadConfirmed_KeepsThePacksTopicsOffline()
    {
        // One remote topic and a pack file. PackFileSize is 5767168 bytes (5.5 MiB), and the
        // confirmation is expected to read 5mb.
        _routes["GET /5/api/datatoofflineusage/topicspackinfo"] = "{\"RemoteTopicsCount\":1,\"PackFileName\":\"topics-5.zip\",\"PackFileSize\":5767168," +
            "\"FilesInfo\":[{\"Id\":1,\"Title\":\"ACL\",\"Size\":10,\"RowVersion\":\"AAAAAAAAB9E=\",\"ImagesInfo\":[]}]}";
        // The unpacked pack keeps the map's topics that it holds.
        _routes["GET /5/api/topicmap"] = "{\"Categories\":[{\"Specialty\":{\"Id\":\"9\"},\"Sections\":[{\"Chapters\":[{\"Topics\":[{\"Id\":\"1\",\"Title\":\"ACL\"}]}]}]}]}";
        // The user may keep topics offline.
        var respond = _host.Respond;
        // A membership with the permission to manage offline topics. Without it Download would not
        // be enabled.
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/membership"
            ? (200, "{\"Permissions\":[\"ManageOfflineTopics\"]}")
            : respond(request, body);
        _requests.Clear();

        var shown = RunChild(nameof(OfflineTopics));

        // The menu's single row, the manager's state before the download, the confirmation text,
        // and the state after the pack is unpacked.
        Assert.Equal("Manage Topics / No topics downloaded yet, Download topics enabled / Do you want to download offline topics? It will take 5mb disk space. / All topics are available offline", shown);
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/datatoofflineusage/topicspackinfo"));
        // The pack is fetched by the file name the pack info gave.
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/datatoofflineusage/topicspack?packFileName=topics-5.zip"));
        // The load is reported for the pack's topic, id 1.
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/topics/trackOfflineTopicsLoad/1"));
    }

    [Fact]
    public async Task OfflineTopicsStore_AskedAtOnceAfterItIsMade_AnswersItsSeededFlags()
    {
        // A new file name on each run, so no earlier database affects the result.
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        var store = new Nornetix.Core.BusinessLogic.Topics.OfflineTopicsRepository(path);

        // The manager asks at once whether all topics are loaded; the flags are seeded as inactive.
        var loaded = await store.IsFlagActive(Nornetix.Core.BusinessLogic.Topics.OfflineTopicsRepository.AllTopicsHasBeenLoadedFlag);

        // The file is deleted before the assert so a failing assert does not leave it behind.
        File.Delete(path);
        Assert.False(loaded);
    }

    /// <summary>
    /// The offline content menu as the account menu opens it, its topics' row, Download, and Yes
    /// on the confirmation; it ends once the pack is unpacked (the app is in the foreground).
    /// </summary>
    internal static async Task<string> OfflineTopics()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowOfflineContentMenu();
        var menu = Top<Fragment>();
        var list = menu.View.FindViewById<ListView>(Resource.Id.list);
        // The menu's rows are read by asking the adapter for each one. Every row is taken to be a
        // TextView.
        var rows = string.Join(" | ", Enumerable.Range(0, list.Adapter.Count).Select(i => ((TextView)list.Adapter.GetView(i, null, list)).Text));
        // Clicks the first row, position 0, through the list so its item click handler runs.
        list.PerformItemClick(list.GetChildAt(0), 0, 0);

        // The topics manager opens over the menu.
        var manage = await Next(menu);
        var state = manage.View.FindViewById<TextView>(Resource.Id.offline_topics_state);
        var download = manage.View.FindViewById<Button>(Resource.Id.offline_topics_download);
        // The state and Download's enabling are set one after the other, as the user's membership loads.
        await WaitFor(() => state.Text == "No topics downloaded yet" && download.Enabled);
        var before = $"{state.Text}, {download.Text} {(download.Enabled ? "enabled" : "disabled")}";
        download.PerformClick();

        AndroidX.AppCompat.App.AlertDialog Confirmation() => WindowManagerGlobal.Instance.Windows.OfType<AndroidX.AppCompat.App.AlertDialog>().LastOrDefault();
        await WaitFor(() => Confirmation() != null);
        var message = Confirmation().Message;
        // Clicking Yes starts the download, which is then unpacked.
        Confirmation().GetButton((int)Android.Content.DialogButtonType.Positive).PerformClick();
        // The state changes only after the pack has been unpacked.
        await WaitFor(() => state.Text == "All topics are available offline");

        return $"{rows} / {before} / {message} / {state.Text}";
    }

    /// <summary>
    /// The fragment the top activity shows.
    /// </summary>
    private static T Top<T>() where T : Fragment =>
        ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.OfType<T>().LastOrDefault();

    /// <summary>
    /// The screen that opens over the given one, once it is there: resumed, its view made and
    /// bound (the app opens it on another thread, where the fragment is listed from its attach).
    /// </summary>
    private static async Task<Fragment> Next(Fragment previous)
    {
        // The test waits for a fragment that is both resumed and different from the previous one.
        // The app adds it from another thread, so being listed alone does not mean it is ready.
        await WaitFor(() => Top<Fragment>() is { IsResumed: true } top && top != previous);
        return Top<Fragment>();
    }

    private static string Shown()
    {
        // The last activity is the one most recently started.
        var activity = Instrumentation.Current.Activities.Last();
        var shown = ((FragmentActivity)activity).SupportFragmentManager.Fragments.LastOrDefault();
        // The view model is read by reflection from a ViewModel property. A missing fragment or
        // property leaves an empty part in the result.
        var model = shown?.GetType().GetProperty("ViewModel")?.GetValue(shown);
        return $"{activity.GetType().Name} > {shown?.GetType().Name} > {model?.GetType().Name}";
    }

    /// <summary>
    /// The row of a list that holds the text: the child of the recycler view it is in.
    /// </summary>
    private static View Row(View root, string text)
    {
        // The first TextView with exactly this text. First throws if there is none, so callers
        // wait for the text first.
        View view = Descendants(root).OfType<TextView>().First(x => x.Text == text);
        // Climbs parents until the next parent is the RecyclerView, so the view returned is the
        // row and its click reaches the row's handler.
        while (view.Parent is View parent && parent is not RecyclerView)
            view = parent;
        return view;
    }
}
