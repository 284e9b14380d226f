using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Features.QBank;
using Nornetix.UI.Droid.Fragments.QBank.TestExecution;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// What a question's screen shows beside its options: its image, notes, eliminated
/// answers and its PassPeak panel, on the standalone question opened through the app's own
/// navigation, in a process started with the listener's address; and a note added on a question
/// in a test run.
/// </summary>
[Collection("App")]
public class QuestionContentTests : ScreenJobsHost
{
    private const string Question = "{\"QuestionReference\":\"q101\",\"Identifier\":101,\"Answer\":2,\"Discussion\":\"A tear of the ACL.\"," +
        "\"Topic\":{\"Id\":\"t1\",\"Title\":\"ACL\"},\"Speciality\":{\"Id\":\"9\",\"Title\":\"Orthopaedics\"}," +
        "\"QuestionNotes\":[{\"NoteId\":7,\"IsNote\":true,\"Text\":\"Lachman first.\",\"MobileStartPosition\":0,\"MobileEndPosition\":5}]," +
        "\"Body\":{\"QuestionText\":\"Which ligament?\",\"Images\":[{\"name\":\"Lachman test\",\"link\":\"https://img.example/lachman.png\"}],\"Videos\":[]," +
        "\"AnswerOptions\":[{\"OptionNumber\":1,\"OptionText\":\"PCL\"},{\"OptionNumber\":2,\"OptionText\":\"ACL\"}]}}";

    // At 80% with auto progress the answer is typed (the config's thresholds and windows fill the hints).
    private const string TypedQuestion = "{\"QuestionReference\":\"q103\",\"Identifier\":103,\"Answer\":2,\"Progress\":80,\"AutoUpdateProgress\":true," +
        "\"AutoUpdateProgressConfig\":{\"MasteryAdvanceTimeout\":\"12:00:00\",\"Mastery60CorrectResponsesThreshold\":2,\"Mastery60Window\":\"30.00:00:00\",\"Mastery80CorrectResponsesThreshold\":3,\"Mastery80Window\":\"60.00:00:00\"}," +
        "\"QuestionNotes\":[],\"Body\":{\"QuestionText\":\"Varus stress?\",\"Images\":[],\"Videos\":[]," +
        "\"AnswerOptions\":[{\"OptionNumber\":1,\"OptionText\":\"Medial collateral\"},{\"OptionNumber\":2,\"OptionText\":\"Lateral collateral\"}]}}";

    public QuestionContentTests(AppHost host) : base(host)
    {
        _routes["GET /5/api/questions/q101"] = Question;
        _routes["GET /5/api/questions/q103"] = TypedQuestion;
        _routes["PUT /5/api/questions/q103/response"] = "{\"Count\":1,\"CorrectInRow\":0,\"PercentageCorrect\":0,\"History\":[]}";
        _routes["GET /5/api/passpeak/t1"] = "{\"ItemId\":\"t1\",\"MedicalKnowledge\":{\"TopicsProgess\":40,\"QuestionsProgress\":50}," +
            "\"PassPeakItemAdditionalInfo\":{\"QuestionsAllCount\":2,\"QuestionsFocusCount\":1}}";
    }

    private void Grant(string permission)
    {
        var respond = _host.Respond;
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/membership"
            ? (200, "{\"Permissions\":[\"" + permission + "\"]}")
            : respond(request, body);
    }

    private string RunChild(string scenario) =>
        ChildProcess.Run(typeof(QuestionContentTests), scenario, network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

    [Fact]
    public void Question_ShowsItsImageWhenItsMediaIsOpened_AndItsNote()
    {
        // The member keeps notes.
        Grant("Note");

        var shown = RunChild(nameof(ImageAndNote));

        Assert.Equal("Lachman test 1 of 1 / https://img.example/lachman.png / Lachman first. Visible", shown);
    }

    /// <summary>
    /// The question opened by its link, its media opened: the image's title and picture, and the note.
    /// </summary>
    internal static async Task<string> ImageAndNote()
    {
        var question = await OpenQuestion();
        question.View.FindViewById(Resource.Id.toggle_media_visibility).PerformClick();
        string Shown()
        {
            var title = question.View.FindViewById<TextView>(Resource.Id.question_media_title);
            var picture = Descendants(question.View.FindViewById(Resource.Id.media_block)).OfType<ImageView>()
                .Select(x => x.Drawable).OfType<Bumptech.Glide.GlideDrawable>().FirstOrDefault();
            var note = question.View.FindViewById<TextView>(Resource.Id.NoteText);
            var notes = question.View.FindViewById(Resource.Id.question_notes);
            return picture == null || note == null || string.IsNullOrEmpty(title.Text) ? null : $"{title.Text} / {picture.Url} / {note.Text} {notes.Visibility}";
        }
        string shown = null;
        // The picture shows once the media's page is made.
        await WaitFor(() => (shown = Shown()) != null);

        return shown;
    }

    [Fact]
    public void Question_ShowsItsVideoWhenItsMediaIsOpened()
    {
        // A video with no thumbnail: the media page has no saved state to read one from.
        _routes["GET /5/api/questions/q105"] = "{\"QuestionReference\":\"q105\",\"Identifier\":105,\"Answer\":2,\"QuestionNotes\":[]," +
            "\"Body\":{\"QuestionText\":\"Which ligament?\",\"Images\":[],\"Videos\":[{\"name\":\"Pivot shift\",\"video\":{\"Link\":\"" + _host.BaseUrl + "videos/pivot\"}}]," +
            "\"AnswerOptions\":[{\"OptionNumber\":1,\"OptionText\":\"PCL\"},{\"OptionNumber\":2,\"OptionText\":\"ACL\"}]}}";

        var shown = RunChild(nameof(QuestionVideo));

        Assert.Equal($"Pivot shift 1 of 1 / {_host.BaseUrl}videos/pivot", shown);
    }

    /// <summary>
    /// The question opened by its link, its media opened: the video's title and the address its page loads.
    /// </summary>
    internal static async Task<string> QuestionVideo()
    {
        var question = await OpenQuestion("q105");
        question.View.FindViewById(Resource.Id.toggle_media_visibility).PerformClick();
        string Shown()
        {
            var title = question.View.FindViewById<TextView>(Resource.Id.question_media_title);
            var video = Descendants(question.View.FindViewById(Resource.Id.media_block)).OfType<Android.Webkit.WebView>()
                .FirstOrDefault(x => x.Url != null);
            return video == null || string.IsNullOrEmpty(title.Text) ? null : $"{title.Text} / {video.Url}";
        }
        string shown = null;
        // The video's page loads once the media's page is made.
        await WaitFor(() => (shown = Shown()) != null);

        return shown;
    }

    [Fact]
    public void Note_AddedOnAQuestionInATestRun_IsSentWithItsId_AndShowsAsItsNote()
    {
        _routes["GET /5/api/tests/P-7"] = "{\"TestCode\":\"P-7\",\"TestName\":\"Knee\",\"StartedOn\":\"2026-12-14T08:00:00Z\",\"Questions\":[" + Question + "],\"Answers\":[]}";
        _routes["POST /5/api/testquestionnote/create"] = "{\"Id\":\"21\"}";
        _routes["GET /5/api/testquestionnote/21"] = "{\"NoteId\":21,\"IsNote\":true,\"ActionDate\":\"2026-12-14T08:05:00Z\"}";
        // The member keeps notes.
        Grant("Note");
        _requests.Clear();

        var shown = RunChild(nameof(TestRunNote));

        Assert.Equal("Lachman first. | Pivot shift too", shown);
        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/testquestionnote/create")).Split(' ', 3)[2]);
        Assert.Equal((101, "Pivot shift too"), ((int)sent["TestQuestionId"], (string)sent["Text"]));
    }

    /// <summary>
    /// The test run opened at its question, a note typed under its notes and added: the question's note cards.
    /// </summary>
    internal static async Task<string> TestRunNote()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().Push<TestRunViewModel>(TestRunViewModel.GetTestKey("P-7"));
        TestRunFragment run = null;
        // The question's page is made in the run's pager once the test is loaded.
        await WaitFor(() => (run = ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.OfType<TestRunFragment>().LastOrDefault()) is { IsResumed: true }
            && run.View.FindViewById(Resource.Id.question_note_input)?.Visibility == ViewStates.Visible);
        run.View.FindViewById<EditText>(Resource.Id.question_note_text).Text = "Pivot shift too";
        run.View.FindViewById<Button>(Resource.Id.question_add_note).PerformClick();
        IEnumerable<string> Cards() => Descendants(run.View.FindViewById(Resource.Id.question_notes)).OfType<Nornetix.UI.Droid.Controls.Notes.NoteView>()
            .Select(x => x.FindViewById<TextView>(Resource.Id.NoteText).Text);
        await WaitFor(() => Cards().Count() == 2);

        return string.Join(" | ", Cards());
    }

    [Fact]
    public void Question_AnEliminatedAnswerCannotBeChosen_UntilRestored()
    {
        var shown = RunChild(nameof(EliminatedAnswer));

        Assert.Equal("A. PCL False Restore / A. PCL True Eliminate", shown);
    }

    /// <summary>
    /// The first option eliminated, then brought back.
    /// </summary>
    internal static async Task<string> EliminatedAnswer()
    {
        var question = await OpenQuestion();
        var answers = question.View.FindViewById(Resource.Id.question_answers);
        Button Eliminate() => Descendants(answers).OfType<Button>().First(x => x is not RadioButton);
        string First()
        {
            var row = Descendants(answers).OfType<RadioButton>().First().Parent as ViewGroup;
            var option = Descendants(row).OfType<RadioButton>().Single();
            return $"{option.Text} {option.Enabled} {Descendants(row).OfType<Button>().Last().Text}";
        }

        // The options are made anew as one is eliminated: each is read once whole.
        string eliminated = null, restored = null;
        Eliminate().PerformClick();
        await WaitFor(() => (eliminated = First()).EndsWith("Restore"));
        Eliminate().PerformClick();
        await WaitFor(() => (restored = First()).EndsWith("Eliminate"));

        return $"{eliminated} / {restored}";
    }

    [Fact]
    public void Question_WithoutAnIdentifier_KeepsItsProgress_AndSavesNoneUnderAnotherItem()
    {
        _routes["GET /5/api/questions/q106"] = Question.Replace("\"q101\",\"Identifier\":101", "\"q106\"");
        Grant("QuestionsSelfTracking");

        Assert.Equal("20%", RunChild(nameof(ProgressWithoutIdentifier)));
        Assert.DoesNotContain(_requests, x => x.StartsWith("POST /5/api/selfprogress"));
    }

    /// <summary>
    /// The question's progress tapped once, then read once its change is done.
    /// </summary>
    internal static async Task<string> ProgressWithoutIdentifier()
    {
        var question = await OpenQuestion("q106");
        var model = ((StandaloneQuestionFragment)question).ViewModel;
        question.View.FindViewById(Resource.Id.question_self_progress).PerformClick();
        await WaitFor(() => model.Question.Progress == 20);

        return $"{model.SelfProgress.Value}%";
    }

    [Fact]
    public void Question_ShowsItsTopicsPassPeakPanel()
    {
        var shown = RunChild(nameof(PassPeakPanel));

        Assert.Equal("Medical Knowledge | 40% | Topics | 50% | Questions (1 of 2)", shown);
    }

    /// <summary>
    /// The question's PassPeak panel once its topic's item is read (before, its items show empty).
    /// </summary>
    internal static async Task<string> PassPeakPanel()
    {
        var question = await OpenQuestion();
        var panel = question.View.FindViewById(Resource.Id.question_passpeak);
        string Texts() => string.Join(" | ", Descendants(panel).OfType<TextView>().Skip(2).Select(x => x.Text));
        string shown = null;
        await WaitFor(() => (shown = Texts()).EndsWith("Questions (1 of 2)"));

        return shown;
    }

    [Fact]
    public void Question_AtEightyPercent_TakesItsAnswerTyped()
    {
        var shown = RunChild(nameof(TypedAnswer));

        Assert.Equal("Visible Gone Medial collateral", shown);
        Assert.Contains(_requests, x => x.StartsWith("PUT /5/api/questions/q103/response") && x.EndsWith("{\"answer\":1,\"typed\":true}"));
    }

    [Fact]
    public void Question_WithoutAnIdentifier_AnsweredWithAutoProgress_SavesNoneUnderAnotherItem()
    {
        _routes["GET /5/api/questions/q107"] = TypedQuestion.Replace("\"q103\",\"Identifier\":103,\"Answer\":2,\"Progress\":80", "\"q107\",\"Answer\":2,\"Progress\":0");
        _routes["PUT /5/api/questions/q107/response"] = "{\"Count\":1,\"History\":[{\"Date\":\"2026-12-14T08:00:00Z\",\"IsCorrect\":false}]}";

        Assert.Equal("20%", RunChild(nameof(WrongAnswerWithoutIdentifier)));
        Assert.DoesNotContain(_requests, x => x.StartsWith("POST /5/api/selfprogress"));
    }

    /// <summary>
    /// A wrong answer chosen and its response shown, which lifts auto progress from 0 to 20.
    /// </summary>
    internal static async Task<string> WrongAnswerWithoutIdentifier()
    {
        var question = await OpenQuestion("q107");
        var model = ((StandaloneQuestionFragment)question).ViewModel;
        Descendants(question.View).OfType<RadioButton>().First().PerformClick();
        question.View.FindViewById(Resource.Id.button_response).PerformClick();
        await WaitFor(() => model.SelfProgress.Value == 20);

        return $"{model.SelfProgress.Value}%";
    }

    /// <summary>
    /// The typed text's match chosen, then the response shown, which sends the answer as typed.
    /// </summary>
    internal static async Task<string> TypedAnswer()
    {
        var question = await OpenQuestion("q103");
        var typing = question.View.FindViewById(Resource.Id.question_typing);
        await WaitFor(() => typing.Visibility == ViewStates.Visible);
        var shown = $"{typing.Visibility} {question.View.FindViewById(Resource.Id.question_answers).Visibility}";
        question.View.FindViewById<EditText>(Resource.Id.question_typed_answer).Text = "medial";
        var matches = question.View.FindViewById<LinearLayout>(Resource.Id.question_typed_matches);
        await WaitFor(() => matches.ChildCount == 1);
        var match = (Button)matches.GetChildAt(0);
        match.PerformClick();
        question.View.FindViewById(Resource.Id.button_response).PerformClick();
        var model = ((StandaloneQuestionFragment)question).ViewModel;
        // The response is shown once the answer sent is answered.
        await WaitFor(() => model.QuestionCount != null);

        return $"{shown} {match.Text}";
    }

    private static async Task<Fragment> OpenQuestion(string id = "q101")
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowQuestion(new Nornetix.Core.Data.Common.ObjectLink(id, "QID"));
        Fragment question = null;
        await WaitFor(() => (question = ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments
            .OfType<StandaloneQuestionFragment>().LastOrDefault()) is { IsResumed: true }
            && Descendants(question.View).OfType<RadioButton>().Count() == 2);
        return question;
    }
}
