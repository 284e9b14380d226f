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
/// 001's screens of the question bank, topics' extras, notes and offline content, hosted as
/// ScreenJobsHost hosts them; where a service builds the site's URLs from the app's host setting,
/// the screens run in a process started with it, opened through the app's own navigation.
/// </summary>
[Collection("App")]
public class QBankScreensTests : ScreenJobsHost
{
    public QBankScreensTests(AppHost host) : base(host)
    {
    }

    private string RunChild(string scenario) =>
        ChildProcess.Run(typeof(QBankScreensTests), scenario, network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

    [Fact]
    public void PersonalTest_FromTheQBankHome_FilteredNamedAndCreated_StartsAndOpensItsRun()
    {
        _routes["GET /5/api/questions/lookup/options"] = "{\"Filters\":[{\"Name\":\"Specialties\",\"DisplayName\":\"Specialties\",\"Type\":1," +
            "\"Selection\":{\"Type\":2,\"All\":{\"Title\":\"All specialties\",\"Type\":2},\"Options\":[{\"Name\":\"9\",\"Title\":\"Orthopaedics\",\"Accessible\":true},{\"Name\":\"12\",\"Title\":\"Sports Medicine\",\"Accessible\":true}]}}]}";
        _routes["POST /5/api/questions/lookup/counting"] = "{\"MatchAllCount\":12}";
        _routes["POST /5/api/testdefinitions/personal"] = "{\"TestCode\":\"P-7\"}";
        _routes["POST /5/api/tests/P-7/start"] = "{\"TestCode\":\"P-7\",\"TestName\":\"Knee\",\"Questions\":[],\"Answers\":[]}";
        _requests.Clear();

        var shown = RunChild(nameof(PersonalTest));

        Assert.Equal("All specialties Orthopaedics Sports Medicine / 12 Questions / UniversalFragmentHostActivity > TestRunFragment > TestRunViewModel", shown);
        var counted = JObject.Parse(_requests.Last(x => x.StartsWith("POST /5/api/questions/lookup/counting")).Split(' ', 3)[2]);
        Assert.Equal(new[] { "9" }, counted["Filters"]["Specialties"].Select(x => (string)x));
        var created = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/testdefinitions/personal")).Split(' ', 3)[2]);
        Assert.Equal(("Knee", 5, (int)Nornetix.Core.Data.QBank.TestExecutionMode.Testing, "9"),
            ((string)created["TestName"], (int)created["QuestionsBundle"]["Size"], (int)created["ExecutionMode"], (string)created["QuestionsBundle"]["QuestionsLookup"]["Filters"]["Specialties"][0]));
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/tests/P-7/start"));
    }

    /// <summary>
    /// The QBank home's Create Personal Test, Orthopaedics picked, Next; then the test's name and
    /// Testing Mode, Create; and the screen that opens.
    /// </summary>
    internal static async Task<string> PersonalTest()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowQBankHome();
        var home = Top<Fragment>();
        await WaitFor(() => Descendants(home.View).OfType<TextView>().Any(x => x.Text == "Create Personal Test"));
        Row(home.View, "Create Personal Test").PerformClick();

        var filter = await Next(home);
        await WaitFor(() => Descendants(filter.View).OfType<CheckBox>().Any());
        var options = string.Join(" ", Descendants(filter.View).OfType<CheckBox>().Select(x => x.Text));
        Descendants(filter.View).OfType<CheckBox>().Single(x => x.Text == "Orthopaedics").PerformClick();
        var next = Descendants(filter.View).OfType<Button>().Single(x => x.Text == "Next");
        var total = filter.View.FindViewById<TextView>(Resource.Id.question_filter_total);
        await WaitFor(() => next.Enabled && total.Text != string.Empty);
        var counted = total.Text;
        next.PerformClick();

        var properties = await Next(filter);
        Descendants(properties.View).OfType<RadioButton>().Single(x => x.Text == "Testing Mode").PerformClick();
        properties.View.FindViewById<EditText>(Resource.Id.personal_test_name).Text = "Knee";
        properties.View.FindViewById<Button>(Resource.Id.personal_test_create).PerformClick();
        await WaitFor(() => Instrumentation.Current.Activities.Last() is FragmentActivity run && run.SupportFragmentManager.Fragments.LastOrDefault() is { } shown && shown != properties);

        return $"{options} / {counted} / {Shown()}";
    }

    [Fact]
    public void TestMaster_ATappedTestOpensOnce_AndNotAgainWhenTheMasterComesBack()
    {
        _routes["GET /5/api/users/u7/tests/personal"] = "{\"Total\":1,\"Items\":[{\"TestCode\":\"P-2\",\"TestName\":\"Hip basics\",\"Kind\":0,\"ExamType\":0,\"StateSnapshot\":{\"State\":0}}]}";
        _routes["GET /5/api/users/u7/tests/group"] = "{\"Total\":0,\"Items\":[]}";
        _routes["GET /5/api/users/u7/questionssummary"] = "{\"PercentCorrect\":50}";
        _routes["GET /5/api/tests/P-2"] = "{\"TestCode\":\"P-2\",\"TestName\":\"Hip basics\"}";
        _routes["GET /5/api/teststartup"] = "[{\"TestCode\":\"P-2\",\"RequireConfirmation\":true,\"Test\":{\"TestCode\":\"P-2\"}}]";

        var shown = RunChild(nameof(TestMasterLeft));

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

        test.Activity.Finish();
        EndAndReturn(test.Activity, master.Activity);
        await Task.Delay(500);

        return $"{test.GetType().Name} / {Top<Fragment>().GetType().Name}";
    }

    [Fact]
    public void StandaloneQuestion_AnsweredAndItsExplanationOpened_SendsTheAnswer_AndShowsTheCorrectOption()
    {
        _routes["GET /5/api/questions/q101"] = "{\"QuestionReference\":\"q101\",\"Identifier\":101,\"Answer\":2,\"Discussion\":\"A tear of the ACL.\",\"QuestionNotes\":[]," +
            "\"Body\":{\"QuestionText\":\"Which ligament?\",\"Images\":[],\"Videos\":[],\"AnswerOptions\":[{\"OptionNumber\":1,\"OptionText\":\"PCL\"},{\"OptionNumber\":2,\"OptionText\":\"ACL\"}]}}";
        _routes["PUT /5/api/questions/q101/response"] = "{}";
        _requests.Clear();

        var shown = RunChild(nameof(StandaloneQuestion));

        Assert.Equal("Which ligament? / A. PCL | B. ACL / B. ACL \u2713 / A tear of the ACL. Visible", shown);
        var answer = JObject.Parse(_requests.Single(x => x.StartsWith("PUT /5/api/questions/q101/response")).Split(' ', 3)[2]);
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
        RadioButton[] Options() => Descendants(question.View).OfType<RadioButton>().ToArray();
        await WaitFor(() => Options().Length == 2);
        var text = question.View.FindViewById<TextView>(Resource.Id.question_text).Text;
        var before = string.Join(" | ", Options().Select(x => x.Text));

        Options()[1].PerformClick();
        var response = question.View.FindViewById<Button>(Resource.Id.button_response);
        await WaitFor(() => response.Visibility == ViewStates.Visible);
        response.PerformClick();
        var discussion = question.View.FindViewById<TextView>(Resource.Id.question_discussion);
        await WaitFor(() => discussion.Visibility == ViewStates.Visible && Options()[1].Text.EndsWith("\u2713"));

        return $"{text} / {before} / {Options()[1].Text} / {discussion.Text} {discussion.Visibility}";
    }

    [Fact]
    public void TopicBundle_OpensAtTheTopic_AmongItsChaptersTopics_ShowingItsTitleAndQuestions_AndSwipingRetitlesIt()
    {
        _routes["GET /5/api/topicmap"] = "{\"Categories\":[{\"Specialty\":{\"Id\":\"9\",\"Title\":\"Orthopaedics\"},\"Sections\":[{\"Title\":\"Knee\"," +
            "\"Chapters\":[{\"Title\":\"Ligaments\",\"Topics\":[{\"Id\":\"t1\",\"Title\":\"ACL\"},{\"Id\":\"t2\",\"Title\":\"PCL\"}]}]}]}]}";
        _routes["GET /5/api/topics/t1"] = "{\"Id\":\"t1\",\"Title\":\"ACL\",\"PrimaryImages\":[],\"TopicNotes\":[]}";
        _routes["GET /5/api/topics/t2"] = "{\"Id\":\"t2\",\"Title\":\"PCL\",\"PrimaryImages\":[],\"TopicNotes\":[]}";
        _routes["GET /5/api/comments/range"] = "{\"Comments\":[],\"Total\":0}";
        _routes["GET /5/api/content/Topic/t1/userattributes"] = _routes["GET /5/api/content/Topic/t2/userattributes"] = "{\"Progress\":0}";
        _routes["GET /5/api/topics/t2/questions"] = "{\"Total\":1,\"Items\":[{\"Identifier\":102,\"InScope\":true,\"Question\":{\"QuestionReference\":\"q102\",\"Identifier\":102," +
            "\"QuestionNotes\":[],\"Body\":{\"QuestionText\":\"Which ligament?\",\"Images\":[],\"Videos\":[],\"AnswerOptions\":[]}}}]}";
        _requests.Clear();

        var shown = RunChild(nameof(TopicBundle));

        Assert.Equal("2 pages at 1 PCL / PCL: Which ligament?, overlay False / at 0 ACL", shown);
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
        await WaitFor(() => pager.Adapter != null && pager.CurrentItem == 1);
        var opened = $"{pager.Adapter.Count} pages at {pager.CurrentItem} {bundle.NavigationItem.Title}";
        // The shown page's topic is loaded before the swipe.
        await WaitFor(() => bundle.ChildFragmentManager.Fragments.OfType<TopicFragment>().Any(x => x.ViewModel?.Topic?.Id == "t2"));
        // The page shows its title and its question, and no load's overlay is left over the bundle.
        var page = bundle.ChildFragmentManager.Fragments.OfType<TopicFragment>().Single(x => x.ViewModel.Topic?.Id == "t2");
        string Question() => Descendants(page.View.FindViewById(Resource.Id.questions)).OfType<TextView>().FirstOrDefault(x => x.Id == Resource.Id.question)?.Text;
        bool Overlay() => Descendants(bundle.View).Any(x => x.Id == Resource.Id.state_overlay);
        await WaitFor(() => !string.IsNullOrEmpty(Question()) && !Overlay());
        var shown = $"{page.View.FindViewById<TextView>(Resource.Id.title).Text}: {Question()}, overlay {Overlay()}";

        pager.SetCurrentItem(0, false);

        return $"{opened} / {shown} / at {bundle.ViewModel.Bundle.Index.Value} {bundle.NavigationItem.Title}";
    }

    [Fact]
    public void NotesAndHighlights_ListsTheNotes_AndTheHighlightsSegmentListsTheHighlights()
    {
        var respond = _host.Respond;
        _host.Respond = (request, body) =>
        {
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

        Assert.Equal("2: Knee / ACL Check the graft | Hip Ask about FAI / 1: Knee tear", shown);
        var asked = _requests.Where(x => x.StartsWith("GET /5/api/notesandhighlights")).Select(x => Query(x, "notesIsRequired", "take")).ToArray();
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
        string Rows() => string.Join(" | ", Descendants(list).Where(x => x.FindViewById<TextView>(Resource.Id.note_text) is { } text && x.Parent == list)
            .Select(x => $"{x.FindViewById<TextView>(Resource.Id.note_path).Text} {x.FindViewById<TextView>(Resource.Id.note_text).Text}"));
        await WaitFor(() => count.Text == "2" && Rows().Contains("Hip"));
        var listed = $"{count.Text}: {Rows()}";

        Descendants(notes.View).OfType<RadioButton>().Single(x => x.Text == "Highlights").PerformClick();
        await WaitFor(() => count.Text == "1" && Rows().Contains("tear"));

        return $"{listed} / {count.Text}: {Rows()}";
    }

    [Fact]
    public void OfflineTopics_FromTheOfflineContentMenu_DownloadConfirmed_KeepsThePacksTopicsOffline()
    {
        _routes["GET /5/api/datatoofflineusage/topicspackinfo"] = "{\"RemoteTopicsCount\":1,\"PackFileName\":\"topics-5.zip\",\"PackFileSize\":5767168," +
            "\"FilesInfo\":[{\"Id\":1,\"Title\":\"ACL\",\"Size\":10,\"RowVersion\":\"AAAAAAAAB9E=\",\"ImagesInfo\":[]}]}";
        // The unpacked pack keeps the map's topics that it holds.
        _routes["GET /5/api/topicmap"] = "{\"Categories\":[{\"Specialty\":{\"Id\":\"9\"},\"Sections\":[{\"Chapters\":[{\"Topics\":[{\"Id\":\"1\",\"Title\":\"ACL\"}]}]}]}]}";
        // The user may keep topics offline.
        var respond = _host.Respond;
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/membership"
            ? (200, "{\"Permissions\":[\"ManageOfflineTopics\"]}")
            : respond(request, body);
        _requests.Clear();

        var shown = RunChild(nameof(OfflineTopics));

        Assert.Equal("Manage Topics / No topics downloaded yet, Download topics enabled / Do you want to download offline topics? It will take 5mb disk space. / All topics are available offline", shown);
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/datatoofflineusage/topicspackinfo"));
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/datatoofflineusage/topicspack?packFileName=topics-5.zip"));
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/topics/trackOfflineTopicsLoad/1"));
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
        var rows = string.Join(" | ", Enumerable.Range(0, list.Adapter.Count).Select(i => ((TextView)list.Adapter.GetView(i, null, list)).Text));
        list.PerformItemClick(list.GetChildAt(0), 0, 0);

        var manage = await Next(menu);
        var state = manage.View.FindViewById<TextView>(Resource.Id.offline_topics_state);
        var download = manage.View.FindViewById<Button>(Resource.Id.offline_topics_download);
        await WaitFor(() => state.Text == "No topics downloaded yet");
        var before = $"{state.Text}, {download.Text} {(download.Enabled ? "enabled" : "disabled")}";
        download.PerformClick();

        AndroidX.AppCompat.App.AlertDialog Confirmation() => WindowManagerGlobal.Instance.Windows.OfType<AndroidX.AppCompat.App.AlertDialog>().LastOrDefault();
        await WaitFor(() => Confirmation() != null);
        var message = Confirmation().Message;
        Confirmation().GetButton((int)Android.Content.DialogButtonType.Positive).PerformClick();
        await WaitFor(() => state.Text == "All topics are available offline");

        return $"{rows} / {before} / {message} / {state.Text}";
    }

    /// <summary>
    /// The fragment the top activity shows.
    /// </summary>
    private static T Top<T>() where T : Fragment =>
        ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.OfType<T>().LastOrDefault();

    /// <summary>
    /// The screen that opens over the given one, once it is there.
    /// </summary>
    private static async Task<Fragment> Next(Fragment previous)
    {
        await WaitFor(() => Top<Fragment>() is { Activity: not null } top && top != previous);
        return Top<Fragment>();
    }

    private static string Shown()
    {
        var activity = Instrumentation.Current.Activities.Last();
        var shown = ((FragmentActivity)activity).SupportFragmentManager.Fragments.LastOrDefault();
        var model = shown?.GetType().GetProperty("ViewModel")?.GetValue(shown);
        return $"{activity.GetType().Name} > {shown?.GetType().Name} > {model?.GetType().Name}";
    }

    /// <summary>
    /// The row of a list that holds the text: the child of the recycler view it is in.
    /// </summary>
    private static View Row(View root, string text)
    {
        View view = Descendants(root).OfType<TextView>().First(x => x.Text == text);
        while (view.Parent is View parent && parent is not RecyclerView)
            view = parent;
        return view;
    }
}
