/*
 * Tests that drive a topic's page in a child process against the host's routes, then check both
 * what the page showed and the requests it sent. Each test fills _routes or wraps _host.Respond,
 * clears _requests, and runs a static scenario by name through RunChild. Each scenario runs on the
 * main thread, opens topic 7 through OpenTopic, waits on views, and returns one string for the
 * test to compare. Posted bodies are read back from _requests afterwards.
 */
using Android.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using Nornetix.Core.Presentation;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Fragments.Topics;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// A topic's page as the app opens it (its bundle), in a process started with the host's URL: its
/// content table and comments, and a flash card added from its content page.
/// </summary>
[Collection("App")]
public class TopicContentTests : ScreenJobsHost
{
    /// <summary>
    /// The JSON is left open, without its closing brace, so each test can append its own fields and
    /// then close it.
    /// </summary>
    private const string Topic = "{\"Id\":\"7\",\"Title\":\"ACL\",\"Format\":2,\"PrimaryImages\":[],\"TopicNotes\":[]";

    /// <summary>
    /// These routes serve every test: the topic map that lists topic 7, its user attributes, and
    /// one comment with a Total of 1.
    /// </summary>
    public TopicContentTests(AppHost host) : base(host)
    {
        _routes["GET /5/api/topicmap"] = "{\"Categories\":[{\"Specialty\":{\"Id\":\"9\",\"Title\":\"Orthopaedics\"},\"Sections\":[{\"Title\":\"Knee\"," +
            "\"Chapters\":[{\"Title\":\"Ligaments\",\"Topics\":[{\"Id\":\"7\",\"Title\":\"ACL\"}]}]}]}]}";
        _routes["GET /5/api/content/Topic/7/userattributes"] = "{\"Progress\":0}";
        _routes["GET /5/api/comments/range"] = "{\"Comments\":[{\"Id\":1,\"Text\":\"Which tunnel?\",\"Date\":\"2026-12-03T08:00:00Z\"," +
            "\"Author\":{\"Id\":\"2\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\"},\"Rating\":{\"Value\":{\"Score\":0}}}],\"Total\":1}";
    }

    /// <summary>
    /// The scenario's name picks the static method the child process runs. BaseUrl points the child
    /// at this host.
    /// </summary>
    private string RunChild(string scenario) =>
        ChildProcess.Run(typeof(TopicContentTests), scenario, network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

    [Fact]
    public void Topic_ShowsItsContentSectionsFromTheStatsItsSettingsAskFor_AndItsComments()
    {
        // The three URLs send the page on to the bullets, settings and stats routes set below.
        _routes["GET /5/api/topics/7"] = Topic + ",\"BulletsBreakdownUrl\":\"5/api/topics/7/bullets\",\"ContentSettingsUrl\":\"5/api/topics/7/settings\",\"ContentStatsUrl\":\"5/api/topics/7/stats\"}";
        _routes["GET /5/api/topics/7/bullets"] = "{\"Levels\":[{\"Id\":1,\"Name\":\"Basic\"}],\"Types\":[{\"Id\":1,\"Name\":\"Core\"},{\"Id\":0,\"Name\":\"All\"}],\"Items\":[[{\"Count\":2},{\"Count\":2}],[{\"Count\":2},{\"Count\":2}]]}";
        _routes["GET /5/api/topics/7/settings"] = "{\"ImportanceLevels\":[{\"Id\":1,\"Name\":\"Core\"}],\"ComplexityLevels\":[{\"Id\":1,\"Name\":\"Basic\"}]," +
            "\"ContentImportance\":{\"Question\":[1]},\"ContentComplexity\":{\"Question\":[1]}}";
        // The expected row follows from this response: 30 items at 12 minutes each is 360 minutes,
        // or 6h, and 360 over 4 days is 90m a day. Cards shows zeros because the response has no
        // Cards item.
        _routes["POST /5/api/topics/7/stats"] = "{\"DaysCount\":4,\"Items\":{\"Question\":{\"Count\":30,\"TimePerItem\":\"00:12:00\"}}}";
        // Cleared so that the lookup below finds only this run's requests.
        _requests.Clear();

        var shown = RunChild(nameof(TopicSectionsAndComments));

        Assert.Equal("Questions: 30 items, 6h, 90m a day | Cards: 0 items, 0h, 0m a day / Comments (1) / Bo Ek: Which tunnel?", shown);
        // Recorded requests read "METHOD path body". Splitting into at most three parts keeps the
        // JSON body whole even though it contains spaces.
        var asked = JObject.Parse(_requests.First(x => x.StartsWith("POST /5/api/topics/7/stats")).Split(' ', 3)[2]);
        // The settings give only importance 1 for questions. The expected trailing 0 is the Id of
        // the bullets breakdown's "All" type.
        Assert.Equal(new[] { 1, 0 }, asked["ContentImportance"]["Question"].Select(x => (int)x));
    }

    /// <summary>
    /// The topic's page once its content table is filled, then its Comments tab.
    /// </summary>
    internal static Task<string> TopicSectionsAndComments() => MediaScreensTests.OnMainThread(async () =>
    {
        var page = await OpenTopic();
        var table = page.View.FindViewById<LinearLayout>(Resource.Id.topic_content_table);
        // Returns the first text in the table that starts with the name, or null while no such row
        // exists yet. The ?. in the wait relies on that null.
        string Row(string name) => Descendants(table).OfType<TextView>().Select(x => x.Text).FirstOrDefault(x => x.StartsWith(name));
        // The row only holds these figures once the stats response has been applied.
        await WaitFor(() => Row("Questions")?.Contains("6h, 90m") == true);
        var sections = $"{Row("Questions")} | {Row("Cards")}";

        var comments = page.View.FindViewById<Button>(Resource.Id.topic_comments_button);
        // The count comes from the comments range Total. Clicking before it arrives would open an
        // empty popup.
        await WaitFor(() => comments.Text.EndsWith("(1)"));
        comments.PerformClick();
        var popup = page.View.FindViewById<ViewGroup>(Resource.Id.topic_comments_popup);
        await WaitFor(() => Descendants(popup).OfType<TextView>().Any(x => x.Text == "Which tunnel?"));
        // Matched with Contains rather than equality, so any extra text in the author view would
        // still be found.
        var author = Descendants(popup).OfType<TextView>().First(x => x.Text?.Contains("Bo Ek") == true).Text;

        return $"{sections} / {comments.Text} / {author}: Which tunnel?";
    });

    [Fact]
    public void TopicQuestion_ShowsTheSelfProgressItWasReadWith()
    {
        _routes["GET /5/api/topics/7"] = Topic + "}";
        _routes["GET /5/api/topics/7/questions"] = "{\"Total\":1,\"Items\":[{\"Identifier\":101,\"InScope\":true,\"Question\":{\"QuestionReference\":\"q101\",\"Identifier\":101," +
            "\"Progress\":60,\"QuestionNotes\":[],\"Body\":{\"QuestionText\":\"Which ligament?\",\"Images\":[],\"Videos\":[],\"AnswerOptions\":[{\"OptionNumber\":1,\"OptionText\":\"ACL\"}]}}}]}";

        // The question's Progress of 60 from the questions route is expected back as "60%".
        Assert.Equal("Which ligament? 60%", RunChild(nameof(QuestionSelfProgress)));
    }

    /// <summary>
    /// The topic's question once its page is bound: its text and its self progress.
    /// </summary>
    internal static Task<string> QuestionSelfProgress() => MediaScreensTests.OnMainThread(async () =>
    {
        var page = await OpenTopic();
        var questions = page.View.FindViewById(Resource.Id.questions);
        await WaitFor(() => Descendants(questions).OfType<TextView>().Any(x => x.Text == "Which ligament?"));
        // The progress view is found by id among the question's descendants, and its last TextView
        // holds the percentage.
        var progress = Descendants(questions).First(x => x.Id == Resource.Id.question_self_progress);

        return $"Which ligament? {Descendants(progress).OfType<TextView>().Last().Text}";
    });

    [Fact]
    public void FlashCard_AddedFromABulletOfTheContent_IsSentForTheTopic_AndListedWithItsCards()
    {
        // The URL is absolute so the web view loads the page from the host. In the interpolated
        // string, "}}" writes the single brace that closes Topic.
        _routes["GET /5/api/topics/7"] = Topic + $",\"ContentUrl\":\"{_host.BaseUrl}5/api/topics/7/content\"}}";
        // The button's script hands the app an array: the bullet id b2, its HTML, its text, the
        // section heading Anatomy, and two empty strings. The check on the created card expects b2
        // as its TopicBulletId.
        _routes["GET /5/api/topics/7/content"] = "<html><body><h2>Anatomy</h2><ul><li id=\"b2\">Femoral footprint <button onclick=\"TopicInterface.showAddFlashcard(" +
            "JSON.stringify(['b2', '&lt;li&gt;Femoral footprint&lt;/li&gt;', 'Femoral footprint', 'Anatomy', '', '']))\">Add flash card</button></li></ul></body></html>";
        // The previous responder is kept and wrapped, so every path other than the topic's card
        // list is answered as before.
        var respond = _host.Respond;
        _host.Respond = (request, body) =>
        {
            var recorded = respond(request, body);
            if (request.Url.AbsolutePath != "/5/api/flashcards/forTopic/7")
                return recorded;
            // The topic's cards, with the one added once it is sent.
            var added = _requests.Any(x => x.StartsWith("POST /5/api/flashcards/createForTopic"));
            return (200, "[{\"FlashCardId\":1,\"TopicId\":7,\"Question\":\"Which two bundles?\"}" +
                (added ? ",{\"FlashCardId\":2,\"TopicId\":7,\"Question\":\"Where is the femoral footprint?\"}]" : "]"));
        };
        _routes["POST /5/api/flashcards/createForTopic"] = "{\"FlashCardId\":2,\"TopicId\":7,\"Question\":\"Where is the femoral footprint?\"}";
        _requests.Clear();

        // Passes only if the scenario sees the section text, a disabled Save on an empty question,
        // and then both cards.
        var shown = RunChild(nameof(FlashCardAdded));

        Assert.Equal("Anatomy / Femoral footprint / Save False / Flash cards (2): Which two bundles? | Where is the femoral footprint?", shown);
        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/flashcards/createForTopic")).Split(' ', 3)[2]);
        // The body must carry the bullet id from the script's first element, the topic's id and
        // the typed question.
        Assert.Equal(("b2", 7, "Where is the femoral footprint?"), ((string)sent["TopicBulletId"], (int)sent["TopicId"], (string)sent["Question"]));
    }

    /// <summary>
    /// The topic's flash cards shown, a bullet's Add flash card tapped on its content page (whose
    /// script calls the topic's), the card's question emptied (Save off), written and saved; then the
    /// topic's Flash cards tab.
    /// </summary>
    internal static Task<string> FlashCardAdded() => MediaScreensTests.OnMainThread(async () =>
    {
        var page = await OpenTopic();
        var cards = page.View.FindViewById<Button>(Resource.Id.topic_cards_button);
        // Ticking the box is what the wait below needs before the cards button shows with its
        // count.
        page.View.FindViewById<CheckBox>(Resource.Id.topic_show_cards).PerformClick();
        await WaitFor(() => cards.Visibility == ViewStates.Visible && cards.Text.EndsWith("(1)"));

        var content = page.View.FindViewById<WebView>(Resource.Id.topic_content);
        await WaitFor(() => content.PageText.Contains("Add flash card"));
        // Kept so a new activity can be told apart from the topic's, and so control can be
        // returned to it after saving.
        var below = page.Activity;
        content.Tap("Add flash card");
        // Waits for a different top activity whose create fragment has resumed, so its views exist
        // before they are read.
        await WaitFor(() => Instrumentation.Current.Activities.Last() != below
            && ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.OfType<CreateTopicFlashCardFragment>().Any(x => x.IsResumed));
        var create = ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.OfType<CreateTopicFlashCardFragment>().Single();
        // This text is expected to read "Anatomy / Femoral footprint", built from the section
        // heading and the bullet text passed by the script.
        var shown = create.View.FindViewById<TextView>(Resource.Id.flash_card_section).Text;
        var question = create.View.FindViewById<EditText>(Resource.Id.flash_card_question);
        var save = create.View.FindViewById<Button>(Resource.Id.flash_card_save);
        // An emptied question is refused: Save stays off until one is written.
        question.Text = "";
        shown += $" / Save {save.Enabled}";
        question.Text = "Where is the femoral footprint?";
        save.PerformClick();
        // Saving posts the card and finishes the create activity. The check after the run expects
        // exactly one create request.
        await WaitFor(() => create.Activity.IsFinishing);
        EndAndReturn(create.Activity, below);

        // (2) appears only once the topic's card list is fetched again after the create request.
        await WaitFor(() => cards.Text.EndsWith("(2)"));
        cards.PerformClick();
        var list = page.View.FindViewById<ListView>(Resource.Id.topic_tab_list);
        // Both cards must be bound before their texts are joined.
        await WaitFor(() => Descendants(list).OfType<TextView>().Count() == 2);

        return $"{shown} / {cards.Text}: {string.Join(" | ", Descendants(list).OfType<TextView>().Select(x => x.Text))}";
    });

    [Fact]
    public void Note_AddedOnTheTopic_ShowsAsItsNote_AndIsReadBackInNotesAndHighlights()
    {
        _routes["GET /5/api/topics/7"] = Topic + "}";
        var respond = _host.Respond;
        // The member keeps notes: the one created is read back by its id, and listed with the notes, with the text sent.
        _host.Respond = (request, body) =>
        {
            var recorded = respond(request, body);
            // The text is taken from the first create request's body, and stays null until a note
            // is sent.
            var text = _requests.Where(x => x.StartsWith("POST /5/api/topicnote/create")).Select(x => (string)JObject.Parse(x.Split(' ', 3)[2])["Text"]).FirstOrDefault();
            var note = new JObject { ["NoteId"] = 21, ["TopicNoteId"] = 21, ["TopicId"] = 7, ["IsNote"] = true, ["NoteType"] = 1, ["SubSpecialtyName"] = "Knee", ["TopicTitle"] = "ACL", ["Text"] = text, ["ActionDate"] = "2026-12-14T00:00:00Z" };
            // The membership lists the Note permission that the scenario's wait on the note input
            // depends on. Notes & Highlights stays empty, with a Total of 0, until a note has been
            // created.
            return (request.HttpMethod, request.Url.AbsolutePath) switch
            {
                (_, "/5/api/membership") => (200, "{\"Permissions\":[\"Note\"]}"),
                ("POST", "/5/api/topicnote/create") => (200, "{\"Id\":\"21\"}"),
                ("GET", "/5/api/topicnote/21") => (200, note.ToString()),
                ("GET", "/5/api/notesandhighlights") => (200, new JObject { ["Total"] = text == null ? 0 : 1, ["Items"] = text == null ? new JArray() : new JArray(note) }.ToString()),
                _ => recorded,
            };
        };
        _requests.Clear();

        var shown = RunChild(nameof(TopicNoteAdded));

        // The row's path "Knee / ACL" comes from the note's SubSpecialtyName and TopicTitle,
        // followed by the note's text.
        Assert.Equal("Notes (1): Tunnel at 10 o'clock / 1: Knee / ACL Tunnel at 10 o'clock", shown);
        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/topicnote/create")).Split(' ', 3)[2]);
        // The create request must name topic 7, carry the typed text, and be marked as a note.
        Assert.Equal((7, "Tunnel at 10 o'clock", true), ((int)sent["TopicId"], (string)sent["Text"], (bool)sent["IsNote"]));
    }

    /// <summary>
    /// A note typed under the topic's notes and added: the topic's notes; then Notes & Highlights,
    /// as the account menu opens it.
    /// </summary>
    internal static Task<string> TopicNoteAdded() => MediaScreensTests.OnMainThread(async () =>
    {
        var page = await OpenTopic();
        var input = page.View.FindViewById(Resource.Id.topic_note_input);
        // Text typed before the input shows could be lost, so the scenario waits for it first.
        await WaitFor(() => input.Visibility == ViewStates.Visible);
        page.View.FindViewById<EditText>(Resource.Id.topic_note_text).Text = "Tunnel at 10 o'clock";
        page.View.FindViewById<Button>(Resource.Id.topic_add_note).PerformClick();
        var notesButton = page.View.FindViewById<Button>(Resource.Id.topic_notes_button);
        // Collects only the NoteText views of the topic's notes list. It is re-read on every call,
        // so the wait sees cards bound later.
        IEnumerable<string> Cards() => Descendants(page.View.FindViewById(Resource.Id.topic_notes_list)).OfType<TextView>()
            .Where(x => x.Id == Resource.Id.NoteText).Select(x => x.Text);
        await WaitFor(() => Cards().Any() && notesButton.Visibility == ViewStates.Visible);
        var shown = $"{notesButton.Text}: {string.Join(" | ", Cards())}";

        // Opens the screen the same way the account menu does, through the navigation service.
        ObjectFactory.Instance.Get<INavigationService>().ShowNotesAndHighlights();
        Nornetix.UI.Droid.Features.Notes.NotesAndHighlightsFragment notes = null;
        // The fragment is assigned inside the wait. The last one with a view is taken, so a
        // fragment whose view is gone is skipped.
        await WaitFor(() => (notes = ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments
            .OfType<Nornetix.UI.Droid.Features.Notes.NotesAndHighlightsFragment>().LastOrDefault(x => x.View != null)) != null);
        var count = notes.View.FindViewById<TextView>(Resource.Id.notes_count);
        // The query is deferred, so each check in the wait searches the list again and finds rows
        // bound after this line.
        var rows = Descendants(notes.View.FindViewById(Resource.Id.notes_list)).Where(x => x.Id == Resource.Id.note_path);
        await WaitFor(() => count.Text == "1" && rows.Any());

        // Each path row is paired with the note_text view under the same parent, giving "Knee /
        // ACL" followed by the note.
        return $"{shown} / {count.Text}: {string.Join(" | ", rows.Select(x => $"{((TextView)x).Text} {((View)x.Parent).FindViewById<TextView>(Resource.Id.note_text).Text}"))}";
    });

    /// <summary>
    /// Signed in, topic 7 opened as the app opens a topic: its page, once loaded.
    /// </summary>
    [Fact]
    public void PrimaryImage_Tapped_OpensFullScreenAtThatImage()
    {
        // Swaps the empty image list for two images, so tapping index 1 chooses the second.
        _routes["GET /5/api/topics/7"] = Topic.Replace("\"PrimaryImages\":[]", "\"PrimaryImages\":[{\"ImageId\":\"i1\",\"Url\":\"http://127.0.0.1/a.png\"},{\"ImageId\":\"i2\",\"Url\":\"http://127.0.0.1/b.png\"}]") + "}";

        // The pager's index is zero-based, so "1" means the second image.
        Assert.Equal("1", RunChild(nameof(SecondImageShown)));
    }

    internal static Task<string> SecondImageShown() => MediaScreensTests.OnMainThread(async () =>
    {
        var page = await OpenTopic();
        var images = page.View.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.topic_primary_images);
        // The adapter is null or short until the topic's images are bound, so the tap waits for
        // both items.
        await WaitFor(() => images.GetAdapter()?.ItemCount == 2);
        ((Nornetix.UI.Droid.Adapters.Topics.TopicImageRecyclerAdapter)images.GetAdapter()).TopicMediaItemClick(1);
        Nornetix.UI.Droid.Fragments.MediaCollectionDialogFragment dialog = null;
        // The dialog is looked for in the page's own child fragments, and only once its view
        // exists.
        await WaitFor(() => (dialog = page.ChildFragmentManager.Fragments.OfType<Nornetix.UI.Droid.Fragments.MediaCollectionDialogFragment>().FirstOrDefault(x => x.View != null)) != null);

        // Assumes exactly one pager in the dialog; Single throws if there is none or more than
        // one.
        return Descendants(dialog.View).OfType<AndroidX.ViewPager.Widget.ViewPager>().Single().CurrentItem.ToString();
    });

    [Fact]
    public void PrimaryImage_FullScreen_ShowsItsTitle()
    {
        // A single image that carries a Title, which the full-screen dialog is expected to show.
        _routes["GET /5/api/topics/7"] = Topic.Replace("\"PrimaryImages\":[]", "\"PrimaryImages\":[{\"ImageId\":\"i1\",\"Title\":\"ACL graft tunnels\",\"Url\":\"http://127.0.0.1/a.png\"}]") + "}";

        Assert.Equal("ACL graft tunnels", RunChild(nameof(ImageTitleShown)));
    }

    internal static Task<string> ImageTitleShown() => MediaScreensTests.OnMainThread(async () =>
    {
        var page = await OpenTopic();
        var images = page.View.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.topic_primary_images);
        await WaitFor(() => images.GetAdapter()?.ItemCount == 1);
        ((Nornetix.UI.Droid.Adapters.Topics.TopicImageRecyclerAdapter)images.GetAdapter()).TopicMediaItemClick(0);
        TextView title = null;
        // Only a title view that has become visible counts, so a view that exists but is still
        // hidden does not end the wait.
        await WaitFor(() => (title = page.ChildFragmentManager.Fragments.OfType<Nornetix.UI.Droid.Fragments.MediaCollectionDialogFragment>()
            .Select(x => x.View?.FindViewById<TextView>(Resource.Id.imgTitle)).FirstOrDefault(x => x?.Visibility == ViewStates.Visible)) != null, 250);

        // The ?. returns null rather than throwing when no title was found.
        return title?.Text;
    });

    /// <summary>
    /// Signs in, asks the navigation service for topic 7, then looks inside the top activity's last
    /// bundle fragment for the child page bound to that topic. It returns only once that page has
    /// resumed.
    /// </summary>
    private static async Task<TopicFragment> OpenTopic()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowTopic(new Nornetix.Core.Data.Common.ObjectLink("7", "ACL"));
        TopicFragment Page() => ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments
            .OfType<TopicsBundleFragment>().LastOrDefault()?.ChildFragmentManager.Fragments.OfType<TopicFragment>().FirstOrDefault(x => x.ViewModel?.Topic?.Id == "7");
        // The property pattern is false for null as well, so the wait covers both a page not yet
        // created and one not yet resumed.
        await WaitFor(() => Page() is { IsResumed: true });
        return Page();
    }
}
