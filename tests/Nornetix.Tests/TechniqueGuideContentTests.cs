/*
 * Checks what the technique guide, a skill's bottom bar and the skillmaster specialties show. Each
 * fact routes a guide or map into the test listener, then runs a static scenario in a child
 * process through Run. RouteGuide sets the shared routes: a map holding topic 301, guide 301 with
 * actions on its skills, an empty case log count, and a membership reply with the given
 * permissions. Scenarios sign in or open a skill, wait through Find and Safely for views the app
 * thread is still building, act on them, and return a summary. The fact compares that summary,
 * then checks the request the scenario sent.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json.Linq;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Features.Videos;
using Nornetix.UI.Droid.Fragments.CaseLogs;
using Nornetix.UI.Droid.Features.PASS.Fragments.Skillmaster;
using Nornetix.UI.Droid.Fragments.TechniqueGuide;
using Xunit;
using static Nornetix.Tests.EvalmasterScreensTests;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// What the technique guide, a skill and the skillmaster specialties show of their models: the
/// guide's case logs, a skill's bottom bar pop-ups and videos, the milestone procedures' list, each in a
/// process started as the app starts, the API at the test's listener.
/// </summary>
[Collection("App")]
public class TechniqueGuideContentTests : ScreenJobsHost
{
    /// <summary>
    /// The one case log the guide lists at first. Its date, record number and location title make
    /// the row "Dec 01, 2026 | MRN-301 | City Clinic".
    /// </summary>
    private const string CaseLog = "{\"Id\":2,\"TopicId\":301,\"Date\":\"2026-12-01T00:00:00Z\",\"MedicalRecordNumber\":\"MRN-301\",\"Location\":{\"Id\":\"4\",\"Title\":\"City Clinic\"}}";

    public TechniqueGuideContentTests(AppHost host) : base(host)
    {
    }

    /// <summary>
    /// Guide 301 as the technique guide tests have it, its skills offering their actions and the
    /// user the permissions named.
    /// </summary>
    private void RouteGuide(params string[] permissions)
    {
        // A map with one subspecialty, section and chapter holding topic 301, the guide the
        // scenarios open.
        _routes["GET /5/api/technique/map"] = "{\"SubSpecialities\":[{\"SubSpeciality\":{\"Id\":\"sp1\",\"Name\":\"Sports\"},\"Sections\":[{\"Name\":\"Knee\",\"Chapters\":[{\"Name\":\"Arthroscopy\",\"Topics\":[{\"Id\":\"301\",\"Title\":\"Knee arthroscopy\"}]}]}]}]}";
        _routes["GET /5/api/techniqueguides/301"] = GuideWithActions();
        _routes["GET /5/api/caselogs/301/count"] = "0";
        var respond = _host.Respond;
        // Membership answers with exactly the permissions passed; all other requests go to the
        // responder that was there before.
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/membership"
            ? (200, new JObject { ["Permissions"] = new JArray(permissions) }.ToString())
            : respond(request, body);
    }

    private static string GuideWithActions()
    {
        // Guide comes from EvalmasterScreensTests with topic id t1. It is renamed to 301 here, and
        // every skill in every section gets the same four actions.
        var guide = JObject.Parse(Guide.Replace("{\"Id\":\"t1\"", "{\"Id\":\"301\""));
        foreach (var skill in guide.SelectTokens("Sections[*].Skills[*]").OfType<JObject>())
            skill["SkillActions"] = JArray.Parse("[{\"ActionType\":1,\"Completed\":true},{\"ActionType\":2},{\"ActionType\":3,\"Progress\":50},{\"ActionType\":5,\"Progress\":0}]");
        return guide.ToString();
    }

    private string Run(string scenario) =>
        ChildProcess.Run(typeof(TechniqueGuideContentTests), scenario, network: true, new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

    [Fact]
    public void CaseLog_WrittenFromTheGuide_IsListedWithItsCount()
    {
        RouteGuide("CaseLogs");
        _routes["GET /5/api/caselogs/hospitals"] = "[{\"Id\":\"3\",\"Title\":\"General Hospital\"}]";
        _routes["GET /5/api/caselogs/301/count"] = "1";
        _routes["GET /5/api/caselogs/301/list"] = $"{{\"Total\":1,\"Items\":[{CaseLog}]}}";
        // As the server keeps a case log posted, the guide's count and list read it next.
        var respond = _host.Respond;
        _host.Respond = (request, body) =>
        {
            // On a posted case log the routes change before the reply is made, so the count
            // becomes 2 and the list holds the first log plus the posted body as it was sent. The
            // POST itself still gets the earlier responder's answer.
            if (request.HttpMethod == "POST" && request.Url.AbsolutePath.TrimEnd('/') == "/5/api/caselogs")
            {
                _routes["GET /5/api/caselogs/301/count"] = "2";
                _routes["GET /5/api/caselogs/301/list"] = $"{{\"Total\":2,\"Items\":[{CaseLog},{body}]}}";
            }

            return respond(request, body);
        };

        Assert.Equal("Case logs (1): Dec 01, 2026 | MRN-301 | City Clinic / Case logs (2): MRN-301, MRN-9", Run(nameof(CaseLogWritten)));
        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/caselogs")).Split(' ', 3)[2]);
        // The posted log carries topic 301, the typed record number, and the picked hospital's id
        // 3 from the hospitals route, sent as a number.
        Assert.Equal((301, "MRN-9", 3), ((int)sent["TopicId"], (string)sent["MedicalRecordNumber"], (int)sent["GroupLocationId"]));
    }

    /// <summary>
    /// The guide's case logs, then Log a case: the editor's record number typed, its hospital
    /// picked, Submit confirmed; the guide's screen back at the front, its case logs again.
    /// </summary>
    internal static async Task<string> CaseLogWritten()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowTechniqueGuide(new ObjectLink("301", "Knee arthroscopy"));
        var guide = await Shown<TechniqueGuideFragment>();
        var logs = await Find<RecyclerView>(guide.View, Resource.Id.technique_case_logs);
        var title = await Find<TextView>(guide.View, Resource.Id.technique_case_logs_title);
        // The list and its title fill in as the guide loads, so both the row count and the title's
        // count are awaited.
        await WaitFor(() => logs.ChildCount == 1 && title.Text.EndsWith("(1)"));
        var before = $"{title.Text}: {string.Join(", ", Texts(logs))}";

        (await Find<Button>(guide.View, Resource.Id.technique_log_case)).PerformClick();
        var editor = await Shown<CaseLogEditorFragment>();
        // The editor's radio buttons appear once its hospitals load. Safely turns a read that
        // races the view building into another poll.
        await WaitFor(() => Safely(() => editor.ViewModel.IsLoaded && Descendants(editor.View).OfType<RadioButton>().Any()));
        Descendants(editor.View).OfType<EditText>().Single(x => x.Hint == "Medical record number").Text = "MRN-9";
        Descendants(editor.View).OfType<RadioButton>().Single().PerformClick();
        Descendants(editor.View).OfType<Button>().Single(x => x.Text == "Submit").PerformClick();
        await WaitFor(() => WindowManagerGlobal.Instance.Windows.OfType<AndroidX.AppCompat.App.AlertDialog>().Any());
        // Submit asks for confirmation in an alert dialog, and its positive button sends the case
        // log.
        WindowManagerGlobal.Instance.Windows.OfType<AndroidX.AppCompat.App.AlertDialog>().Last().GetButton((int)DialogButtonType.Positive).PerformClick();
        await WaitFor(() => editor.Activity.IsFinishing);
        EndAndReturn(editor.Activity, guide.Activity);

        await WaitFor(() => logs.ChildCount == 2 && title.Text.EndsWith("(2)"));
        // Only each row's record number is kept: splitting "Dec 01, 2026 | MRN-301 | City Clinic"
        // on the separator gives MRN-301 at index 1.
        return $"{before} / {title.Text}: {string.Join(", ", Texts(logs).Select(x => x.Split(" | ")[1]))}";
    }

    private static async Task<T> Shown<T>() where T : Fragment
    {
        // Unlike the start path tests' Shown, this waits until the top activity holds a resumed
        // fragment of type T, then returns Hosted's result.
        await WaitFor(() => (Instrumentation.Current.Activities.Last() as FragmentActivity)?.SupportFragmentManager.Fragments.OfType<T>().Any(x => x.IsResumed) == true);
        return Hosted<T>();
    }

    /// <summary>
    /// A view of a screen whose views the app's thread may still be adding to.
    /// </summary>
    private static async Task<T> Find<T>(View root, int id) where T : View
    {
        T found = null;
        await WaitFor(() => Safely(() => (found = root.FindViewById<T>(id)) != null));
        return found;
    }

    /// <summary>
    /// Runs a poll condition and treats InvalidOperationException as not yet true. Enumerating a
    /// collection while the app thread changes it can throw that exception.
    /// </summary>
    private static bool Safely(Func<bool> condition)
    {
        try
        {
            return condition();
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }

    [Fact]
    public void SkillBottomBar_SelfMasteryItem_OpensItsPopUp_WhereAStepsTagIsSent()
    {
        RouteGuide("SMviewTG");

        Assert.Equal("SelfMastery: 1. Mark the landmarks | 2. Make the lateral portal", Run(nameof(SelfMasteryPopUp)));
        // The tag's path is URL-encoded when recorded, so it is unescaped before it is matched
        // against guide 301 and the values after it.
        Assert.Contains(_requests, x => Uri.UnescapeDataString(x).StartsWith("PUT /5/api/taggedcontent/SkillStep/301|8|1"));
    }

    /// <summary>
    /// The second skill's bottom bar item of self mastery: its pop-up's title and steps, then the
    /// first step's tag checked.
    /// </summary>
    internal static async Task<string> SelfMasteryPopUp()
    {
        var (_, skill) = await OpenSkill("301");
        var bar = await Find<RecyclerView>(skill.View, Resource.Id.skill_bottom_bar);
        await WaitFor(() => bar.ChildCount == 4);
        // Bar items are children of the recycler, so each one is checked for the text Start Quiz,
        // and the single match is tapped.
        Enumerable.Range(0, bar.ChildCount).Select(bar.GetChildAt).Single(x => Texts(x).Contains("Start Quiz")).PerformClick();

        var popup = await Popup(skill);
        // Each step is a horizontal row whose first text is its numbered step; the popup's first
        // text is its title.
        var steps = Descendants(popup.View).OfType<LinearLayout>().Where(x => x.Orientation == Orientation.Horizontal)
            .Select(x => Descendants(x).OfType<TextView>().First().Text);
        var shown = $"{Texts(popup.View).First()}: {string.Join(" | ", steps)}";
        Descendants(popup.View).OfType<CheckBox>().First().PerformClick();
        // The tag is sent once the taps have settled.
        await Task.Delay(300);
        // The pause gives the tag's send time to start, so the wait on IsRunning can't pass before
        // the command has begun.
        await WaitFor(() => !((SkillFragment)skill).Shown.ChangeTagState.IsRunning.Value);
        return shown;
    }

    [Fact]
    public void SkillBottomBar_VideoItem_OpensTheSkillsVideos()
    {
        RouteGuide();
        // One video for 8. Its CreatedOn of 2024-05-02 shows as 05/02/2024, and ViewsCount 12
        // shows as "12 Views".
        _routes["GET /5/api/techniqueguides/8/videos"] = "{\"Total\":1,\"Items\":[{\"Id\":\"301\",\"Title\":\"Knee portals\",\"Body\":\"Standard portals.\",\"CreatedOn\":\"2024-05-02T00:00:00\",\"ViewsCount\":12}]}";

        Assert.Equal("Intra-procedure Video: Knee portals | 05/02/2024 | 12 Views | Standard portals.", Run(nameof(SkillVideosOpened)));
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/techniqueguides/8/videos?") && x.Contains("take=10"));
    }

    /// <summary>
    /// The second skill's bottom bar item of its video: the skill's videos' screen, once its row shows.
    /// </summary>
    internal static async Task<string> SkillVideosOpened()
    {
        var (_, skill) = await OpenSkill("301");
        var bar = await Find<RecyclerView>(skill.View, Resource.Id.skill_bottom_bar);
        await WaitFor(() => bar.ChildCount == 4);
        Enumerable.Range(0, bar.ChildCount).Select(bar.GetChildAt).Single(x => Texts(x).Contains("Intra-procedure Video")).PerformClick();

        var videos = await Shown<TgSkillVideoFragment>();
        RecyclerView list = null;
        // Both the recycler's single row and the view model's single item must be present before
        // texts are read. The recycler is looked up inside the poll, since it may not exist yet.
        await WaitFor(() => Safely(() => (list = Descendants(videos.View).OfType<RecyclerView>().FirstOrDefault())?.ChildCount == 1 && videos.ViewModel.AllVideos.Items.Count == 1));
        return $"{videos.NavigationItem.Title}: {string.Join(" | ", Texts(list).Where(x => !string.IsNullOrEmpty(x)))}";
    }

    private static async Task<SkillPopupFragment> Popup(Fragment skill)
    {
        SkillPopupFragment popup = null;
        // The popup is a child fragment of the skill, and it counts as shown once its view exists.
        await WaitFor(() => (popup = skill.ChildFragmentManager.Fragments.OfType<SkillPopupFragment>().FirstOrDefault())?.View != null);
        return popup;
    }

    [Fact]
    public void SkillmasterSpecialties_ShowTheirMastery_AndMilestoneOpensTheMilestoneProcedures()
    {
        RouteGuide("SMviewTG", "TPview", "MSEview");
        // AverageLevel 1.5, SmProgress 40 and TaskProgress 20 are expected to read as "level 1.5",
        // "self mastery 40%" and "tasks 20/100".
        _routes["GET /5/api/technique/map/all"] = "{\"SubSpecialities\":[{\"SubSpeciality\":{\"Id\":\"12\",\"Name\":\"Sports Medicine\",\"AverageLevel\":1.5,\"SmProgress\":40,\"TaskProgress\":20},\"Sections\":[]}]}";
        _routes["GET /5/api/technique/map/milestone"] = "{\"SubSpecialities\":[{\"SubSpeciality\":{\"Id\":\"12\",\"Name\":\"Sports Medicine\"},\"Sections\":[{\"Name\":\"Knee\",\"Chapters\":[{\"Id\":\"c1\",\"Title\":\"Arthroscopy\",\"AverageLevel\":1.5}]}]}]}";

        Assert.Equal("Sports Medicine | Patient care: level 1.5, self mastery 40%, tasks 20/100 / SpecialtySkillmasterFragment MILESTONE SKILLMASTER", Run(nameof(MilestoneOpened)));
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/technique/map/milestone") && x.Contains("groupId=42"));
    }

    /// <summary>
    /// Group 42's skillmaster specialties once the row's mastery shows, then Milestone SkillMaster.
    /// </summary>
    internal static async Task<string> MilestoneOpened()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowSkillmasterSpecialitiesList(new ObjectLink("42", "Ortho residency"));
        var specialties = Instrumentation.Current.Activities.Last();
        var list = await Find<RecyclerView>(specialties.FindViewById(Resource.Id.containerLayout), Resource.Id.list);
        // The mastery comes part by part: the tasks last.
        await WaitFor(() => Safely(() => list.ChildCount == 1 && Texts(list).Any(x => x?.StartsWith("Patient care") == true && x.EndsWith("20/100"))));
        var row = string.Join(" | ", Texts(list).Where(x => !string.IsNullOrEmpty(x)));

        Descendants(specialties.FindViewById(Resource.Id.containerLayout)).OfType<Button>().Single(x => x.Text == "Milestone SkillMaster").PerformClick();
        var milestone = await Shown<SpecialtySkillmasterFragment>();
        return $"{row} / {milestone.GetType().Name} {milestone.ViewModel.Title}";
    }
}
