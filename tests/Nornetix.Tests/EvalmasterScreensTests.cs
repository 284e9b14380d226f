/*
 * Drives the technique guide, skills and Evalmaster screens end to end. Each fact puts canned JSON
 * into _routes under "METHOD path" keys. It then runs one static scenario method by name in a
 * child process whose BaseUrl is this host's listener, and asserts on the string the scenario
 * returns and on the bodies in _requests. Routes must be set before Run, because the scenario's
 * requests are answered while it runs. Scenarios sign in, navigate through INavigationService,
 * poll with WaitFor until the loads fill the views, then read texts and press buttons. Hosted,
 * OpenSkill, Steps and Shown locate the fragments and views they act on.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Evalmaster.FacultyDashboard;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Features.PASS.Activities.Evalmaster;
using Nornetix.UI.Droid.Fragments.Skills;
using Nornetix.UI.Droid.Fragments.TechniqueGuide;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// The technique guide's, skills' and Evalmaster's screens on the Android stand-in, opened through
/// the app's own navigation in a process started as the app starts, the API at the test's listener.
/// </summary>
[Collection("App")]
public class EvalmasterScreensTests : ScreenJobsHost
{
    /// <summary>
    /// The AppHost comes from the "App" test collection, so every class in that collection shares
    /// it and xUnit runs them one at a time.
    /// </summary>
    public EvalmasterScreensTests(AppHost host) : base(host)
    {
    }

    /// <summary>
    /// One section, "Portals", with two skill rows. The second skill, id 8, is the one the
    /// scenarios open: it has two steps and CanSeeRequestEvaluation set. The section header plus
    /// two skills gives the three list rows the scenarios wait for.
    /// </summary>
    internal const string Guide = "{\"Id\":\"t1\",\"Title\":\"Knee arthroscopy\",\"Speciality\":{\"Id\":\"sp1\",\"Name\":\"Sports\"}," +
        "\"Sections\":[{\"Name\":\"Portals\",\"Skills\":[" +
        "{\"Id\":\"7\",\"Name\":\"Patient positioning\",\"Symbol\":\"A\",\"Level\":1,\"Steps\":[{\"Index\":1,\"Description\":\"Supine\",\"Pearls\":[],\"Pitfalls\":[]}]}," +
        "{\"Id\":\"8\",\"Name\":\"Portal placement\",\"Symbol\":\"B\",\"Level\":2,\"CanSeeRequestEvaluation\":true,\"Steps\":[" +
        "{\"Index\":1,\"Description\":\"Mark the landmarks\",\"Pearls\":[],\"Pitfalls\":[]},{\"Index\":2,\"Description\":\"Make the lateral portal\",\"Pearls\":[],\"Pitfalls\":[]}]}]}]}";

    /// <summary>
    /// Answers the three GETs that opening guide t1 issues: the guide itself, a technique map with
    /// one specialty leading to t1, and a case log count of zero.
    /// </summary>
    private void RouteGuide()
    {
        _routes["GET /5/api/techniqueguides/t1"] = Guide;
        _routes["GET /5/api/technique/map"] = "{\"SubSpecialities\":[{\"SubSpeciality\":{\"Id\":\"sp1\",\"Name\":\"Sports\"},\"Sections\":[{\"Name\":\"Knee\",\"Chapters\":[{\"Name\":\"Arthroscopy\",\"Topics\":[{\"Id\":\"t1\",\"Title\":\"Knee arthroscopy\"}]}]}]}]}";
        _routes["GET /5/api/caselogs/t1/count"] = "0";
    }

    [Fact]
    public void TechniqueGuideSpecialties_ListTheMapsSpecialties_AndOneOpensItsTechniquesMap()
    {
        RouteGuide();

        // Expected: the specialties list's single row, then the map fragment's type name and the
        // letter-bearing texts of its two rows.
        Assert.Equal("Sports / SpecialtyTechniqueMapFragment: Knee Arthroscopy", Run(nameof(Specialties)));
    }

    /// <summary>
    /// The side menu's technique guide: its specialties' rows, then the map the first one opens.
    /// </summary>
    internal static async Task<string> Specialties()
    {
        await SignInToSite();
        // The list opens as a new activity, which is why it is read as the last started one.
        ObjectFactory.Instance.Get<INavigationService>().TechniqueGuideSpecialitiesList();
        var specialties = Instrumentation.Current.Activities.Last();
        var list = specialties.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.list);
        // The map has one sub-specialty, so a single row means the list has loaded.
        await WaitFor(() => list.ChildCount == 1);
        var shown = string.Join(" ", Texts(list).Where(x => !string.IsNullOrEmpty(x)));
        // Tapping the row opens the specialty map as a fragment on the top activity, which Hosted
        // then finds.
        list.GetChildAt(0).PerformClick();

        var map = Hosted<SpecialtyTechniqueMapFragment>();
        var rows = map.View.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.specialtyMapList);
        await WaitFor(() => rows.ChildCount == 2);
        // Texts without any letter are dropped, so numbers and empty labels stay out of the
        // compared string.
        return $"{shown} / {map.GetType().Name}: {string.Join(" ", Texts(rows).Where(x => x?.Any(char.IsLetter) == true))}";
    }

    /// <summary>
    /// Starts the scenario named by the method in a child process with network access and BaseUrl
    /// set to this listener, and returns the string it produced.
    /// </summary>
    private string Run(string scenario) =>
        ChildProcess.Run(typeof(EvalmasterScreensTests), scenario, network: true, new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

    [Fact]
    public void TechniqueGuide_ASkillsRow_OpensTheSkillsSteps()
    {
        RouteGuide();

        Assert.Equal("Knee arthroscopy: Portals | A. Patient positioning | B. Portal placement / SkillFragment Portal placement: 1 Mark the landmarks | 2 Make the lateral portal", Run(nameof(SkillSteps)));
        // The guide's fetch is expected to be the first request recorded for the run.
        Assert.StartsWith("GET /5/api/techniqueguides/t1", _requests.First());
    }

    /// <summary>
    /// The guide as the specialty map opens it, its rows, then the screen its second skill's row
    /// opens, with the skill's steps.
    /// </summary>
    internal static async Task<string> SkillSteps()
    {
        // OpenSkill has already tapped the second skill's row, so the skill fragment is hosted.
        var (guide, skill) = await OpenSkill();
        ListView steps = null;
        // Steps returns null until the pager has built the page for the shown skill, so the loop
        // keeps assigning until it gets a list.
        await WaitFor(() => (steps = Steps(skill)) != null);
        // Rows come from the adapter's GetView with no recycled view, so every step is read even
        // if it is not laid out on screen; each gives "index name".
        var rows = Enumerable.Range(0, steps.Adapter.Count).Select(i => steps.Adapter.GetView(i, null, steps))
            .Select(row => $"{row.FindViewById<TextView>(Resource.Id.skill_step_index).Text} {row.FindViewById<TextView>(Resource.Id.skill_step_name).Text}");
        return $"{guide} / {skill.GetType().Name} {skill.View.FindViewById<TextView>(Resource.Id.skill_name).Text}: {string.Join(" | ", rows)}";
    }

    /// <summary>
    /// The steps' list of the skill the skill screen's pager shows.
    /// </summary>
    internal static ListView Steps(Fragment skill)
    {
        try
        {
            // The pager may hold pages for several skills; only the one whose ViewModel is the
            // skill fragment's Shown is used. The null-conditional chain yields null while that
            // page or its view is missing. The cast requires skill to be a SkillFragment and is
            // not caught.
            return skill.ChildFragmentManager.Fragments.OfType<TechniqueGuideProcedureFragment>()
                .FirstOrDefault(x => x.ViewModel == ((SkillFragment)skill).Shown)?.View?.FindViewById<ListView>(Resource.Id.skill_steps);
        }
        catch (InvalidOperationException)
        {
            // The pager's pages are being added on the app's thread: none yet.
            return null;
        }
    }

    /// <summary>
    /// Opens the guide (t1 unless told), waits for its rows and taps the second skill's row.
    /// </summary>
    internal static async Task<(string Rows, Fragment Skill)> OpenSkill(string guide = "t1")
    {
        // Each scenario signs in on its own, because it runs in a fresh process.
        await SignInToSite();
        // Opened with the same ObjectLink the map uses, so the guide id chosen by the caller picks
        // the route that answers.
        ObjectFactory.Instance.Get<INavigationService>().ShowTechniqueGuide(new ObjectLink(guide, "Knee arthroscopy"));
        var fragment = Hosted<TechniqueGuideFragment>();
        var list = fragment.View.FindViewById<ListView>(Resource.Id.technique_skills);
        var title = fragment.View.FindViewById<TextView>(Resource.Id.technique_title);
        // Three rows (section header and two skills) and a filled title both come from the guide's
        // load, so both are awaited before reading.
        await WaitFor(() => list.Adapter?.Count == 3 && !string.IsNullOrEmpty(title.Text));

        // Skill rows carry a level_letter view and read as "letter name", e.g. "A. Patient
        // positioning". The section header has no such view, so only its name text is taken.
        var rows = Enumerable.Range(0, list.Adapter.Count).Select(i => list.Adapter.GetView(i, null, list))
            .Select(row => row.FindViewById<TextView>(Resource.Id.level_letter) is { } letter
                ? $"{letter.Text} {row.FindViewById<TextView>(Resource.Id.temp).Text}"
                : row.FindViewById<TextView>(Resource.Id.temp).Text).ToList();
        // Position 2 is the second skill, id 8; the view passed to the click is a fresh one built
        // from the adapter.
        list.PerformItemClick(list.Adapter.GetView(2, null, list), 2, 2);
        // Single throws unless exactly one SkillFragment is hosted on the top activity once the
        // click has been handled.
        return ($"{title.Text}: {string.Join(" | ", rows)}", Hosted<SkillFragment>());
    }

    /// <summary>
    /// The views of a kind under a root once there are as many as expected; the loads fill them
    /// on the pool, as the host has no main thread.
    /// </summary>
    private static async Task<List<T>> Shown<T>(View root, int count) where T : View
    {
        // Starts empty, so a root that never reaches the count leaves WaitFor to end the wait.
        var views = new List<T>();
        await WaitFor(() =>
        {
            try
            {
                // Filling happens on the thread pool, so the tree can change during enumeration.
                // An InvalidOperationException then means "not yet" and the poll retries.
                views = Descendants(root).OfType<T>().ToList();
            }
            catch (InvalidOperationException)
            {
                return false;
            }

            // Only an exact count ends the wait; more views than expected keeps waiting as well.
            return views.Count == count;
        });
        return views;
    }

    /// <summary>
    /// The top activity must be a FragmentActivity hosting exactly one fragment of type T,
    /// otherwise the cast or Single throws.
    /// </summary>
    internal static T Hosted<T>() where T : Fragment =>
        ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.OfType<T>().Single();

    [Fact]
    public void RequestSkillEvaluation_FromTheSkill_SendsTheSkillTheFacultyAndTheLocation()
    {
        RouteGuide();
        // One group (id 12) with one member and one location, so the pickers' first items are the
        // only choices.
        _routes["GET /5/api/skillevaluations/options"] = "{\"Groups\":[{\"Group\":{\"Id\":\"12\",\"Title\":\"Ortho\"}," +
            "\"Members\":[{\"Id\":\"m5\",\"User\":{\"Id\":\"u5\",\"FirstName\":\"Bo\",\"LastName\":\"Kim\"}}],\"Locations\":[{\"Id\":\"l1\",\"Title\":\"OR 3\"}]}]}";

        // The options list's three rows are DATE, SURGEON and LOCATION, read by their name labels
        // after the skill screen's title.
        Assert.Equal("Portal placement: DATE SURGEON LOCATION", Run(nameof(RequestEvaluation)));
        // Recorded entries are "METHOD path body", so splitting on the first two spaces leaves the
        // JSON body as the third part. The "?" in the prefix matches the POST's query string.
        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/skillevaluations?")).Split(' ', 3)[2]);
        // Skill 8 is the tapped skill; m5 and l1 are the only member and location, which the
        // pickers hold without any choice made.
        Assert.Equal(("8", "m5", "l1"), ((string)sent["Skill"], (string)sent["Faculty"], (string)sent["Location"]));
    }

    /// <summary>
    /// The skill's request button, the request screen's pickers once the options loaded, then
    /// its submit button.
    /// </summary>
    internal static async Task<string> RequestEvaluation()
    {
        var (_, skill) = await OpenSkill();
        // The button shows because skill 8 has CanSeeRequestEvaluation; pressing it hosts the
        // request screen.
        skill.View.FindViewById<Button>(Resource.Id.skill_request_evaluation).PerformClick();
        var request = Hosted<RequestSkillEvaluationFragment>();
        var options = request.View.FindViewById<ListView>(Resource.Id.request_skill_options);
        // Three adapter rows mean the options have loaded and the pickers are filled.
        await WaitFor(() => options.Adapter?.Count == 3);

        var names = Enumerable.Range(0, 3).Select(i => options.Adapter.GetView(i, null, options).FindViewById<TextView>(Resource.Id.faculty_mse_name).Text);
        var submit = request.View.FindViewById<Button>(Resource.Id.request_skill_submit);
        submit.PerformClick();
        // The wait ends when the submit operation stops running, whether it succeeded or failed;
        // the sent body is checked by the fact afterwards.
        await WaitFor(() => request.ViewModel.Submit.Operation.State != Core.Presentation.Common.AsyncOperationState.Running);
        return $"{request.View.FindViewById<TextView>(Resource.Id.request_skill_title).Text}: {string.Join(" ", names)}";
    }

    [Fact]
    public void SkillStep_ProgressMarked_ShowsOnReopeningTheGuide()
    {
        // A guide whose id is a number, as the saves send it.
        RouteGuide();
        // Every id "t1" in the map and guide becomes "301", so the guide id, the case log count
        // and the progress id all use the number.
        _routes["GET /5/api/technique/map"] = _routes["GET /5/api/technique/map"].Replace("\"t1\"", "\"301\"");
        var guide = Guide.Replace("{\"Id\":\"t1\"", "{\"Id\":\"301\"");
        _routes["GET /5/api/techniqueguides/301"] = guide;
        _routes["GET /5/api/caselogs/301/count"] = "0";
        // The progress save is answered with an empty array.
        _routes["POST /5/api/selfprogress/Skill"] = "[]";
        // The user may track their mastery; as the server keeps it, the step's progress sent is in
        // the guide read next.
        var respond = _host.Respond;
        // Wraps the responder already installed. Membership requests get the SMviewTG permission
        // straight away and are not passed on. A progress POST rewrites the stored guide so step 1
        // of skill 8 (the one whose description starts "Mark") carries the posted progress as
        // SmProgress. Every other request, the POST included, goes on to the earlier responder.
        _host.Respond = (request, body) =>
        {
            if (request.Url.AbsolutePath == "/5/api/membership")
                return (200, "{\"Permissions\":[\"SMviewTG\"]}");
            if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/5/api/selfprogress/Skill")
                _routes["GET /5/api/techniqueguides/301"] = guide.Replace("{\"Index\":1,\"Description\":\"Mark", $"{{\"Index\":1,\"SmProgress\":{JObject.Parse(body)["progress"]},\"Description\":\"Mark");
            return respond(request, body);
        };

        // One tap marks 20%, and the reopened guide, read after the save, shows the same 20%.
        Assert.Equal("20% / 20%", Run(nameof(ProgressReopened)));
        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/selfprogress/Skill")).Split(' ', 3)[2]);
        // The saved id joins guide, skill and step as "301|8|1", with progress 20.
        Assert.Equal(("301|8|1", 20), ((string)sent["id"], (int)sent["progress"]));
    }

    /// <summary>
    /// The skill's first step's progress circle tapped once, then the guide opened again as the map
    /// opens it and the same skill: the step's progress each time.
    /// </summary>
    internal static async Task<string> ProgressReopened()
    {
        var (_, skill) = await OpenSkill("301");
        // First is the steps list's first laid-out row, or null while the list or row is missing;
        // Progress is that row's first text ending in '%'.
        View First(Fragment shown) => Steps(shown)?.GetChildAt(0);
        string Progress(Fragment shown) => Texts(First(shown)).FirstOrDefault(x => x?.EndsWith('%') == true);
        // A single tap on the first step's circle; the expected "20%" is what one tap shows.
        First(skill).FindViewById(Resource.Id.self_mastery_progress_circle).PerformClick();
        var marked = Progress(skill);
        // The save waits for more taps a moment before it is sent.
        await Task.Delay(600);
        // Waits for the delayed save to finish, so the rewritten guide route is in place before
        // the guide is opened again.
        await WaitFor(() => !((SkillFragment)skill).Shown.ChangeSelfProgress.IsRunning.Value);

        // Navigating again hosts a new guide fragment, which loads the guide again from the
        // rewritten route.
        ObjectFactory.Instance.Get<INavigationService>().ShowTechniqueGuide(new ObjectLink("301", "Knee arthroscopy"));
        var guide = Hosted<TechniqueGuideFragment>();
        var list = guide.View.FindViewById<ListView>(Resource.Id.technique_skills);
        await WaitFor(() => list.Adapter?.Count == 3);
        list.PerformItemClick(list.Adapter.GetView(2, null, list), 2, 2);
        var reopened = Hosted<SkillFragment>();
        // The reopened skill's first step must show "20%", which can only come from the SmProgress
        // the save put into the guide.
        await WaitFor(() => First(reopened) != null && Progress(reopened) == "20%");
        return $"{marked} / {Progress(reopened)}";
    }

    [Fact]
    public void RequestSkillEvaluation_AFacultyMemberAndALocationPicked_AreSent()
    {
        RouteGuide();
        // Two members and two locations, so picking the second item of each can be told apart from
        // the defaults.
        _routes["GET /5/api/skillevaluations/options"] = "{\"Groups\":[{\"Group\":{\"Id\":\"12\",\"Title\":\"Ortho\"}," +
            "\"Members\":[{\"Id\":\"m5\",\"User\":{\"Id\":\"u5\",\"FirstName\":\"Bo\",\"LastName\":\"Kim\"}},{\"Id\":\"m6\",\"User\":{\"Id\":\"u6\",\"FirstName\":\"Al\",\"LastName\":\"Moe\"}}]," +
            "\"Locations\":[{\"Id\":\"l1\",\"Title\":\"OR 3\"},{\"Id\":\"l2\",\"Title\":\"Skills lab\"}]}]}";

        // Both pickers start at position 0; after SetSelection(1) both read 1.
        Assert.Equal("SURGEON 0 LOCATION 0 / SURGEON 1 LOCATION 1", Run(nameof(RequestPicked)));
        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/skillevaluations?")).Split(' ', 3)[2]);
        // Faculty m6 and location l2 are the second items, so the body shows the picks reached the
        // request.
        Assert.Equal(("m6", "l2"), ((string)sent["Faculty"], (string)sent["Location"]));
    }

    /// <summary>
    /// The request screen's SURGEON and LOCATION pickers (their first items selected), each's
    /// second item picked, then submit.
    /// </summary>
    internal static async Task<string> RequestPicked()
    {
        var (_, skill) = await OpenSkill();
        skill.View.FindViewById<Button>(Resource.Id.skill_request_evaluation).PerformClick();
        var request = Hosted<RequestSkillEvaluationFragment>();
        var options = request.View.FindViewById<ListView>(Resource.Id.request_skill_options);
        // Waits on laid-out children, not adapter rows, because the spinners are read from the
        // rows actually shown.
        await WaitFor(() => options.ChildCount == 3);
        // Children 1 and 2 are the SURGEON and LOCATION rows; child 0, DATE, has no picker to
        // change.
        var rows = Enumerable.Range(1, 2).Select(options.GetChildAt).ToList();
        string Shown() => string.Join(" ", rows.Select(x => $"{x.FindViewById<TextView>(Resource.Id.faculty_mse_name).Text} {x.FindViewById<Spinner>(Resource.Id.faculty_mse_picker).SelectedItemPosition}"));
        var first = Shown();

        foreach (var row in rows)
            row.FindViewById<Spinner>(Resource.Id.faculty_mse_picker).SetSelection(1);
        request.View.FindViewById<Button>(Resource.Id.request_skill_submit).PerformClick();
        await WaitFor(() => request.ViewModel.Submit.Operation.State != Core.Presentation.Common.AsyncOperationState.Running);
        return $"{first} / {Shown()}";
    }

    [Fact]
    public void GradeSkill_TryAgainWithoutAComment_ShowsTheCommentsError_AndSubmitSendsTheGradeOnceCommented()
    {
        // Evaluation e1 for skill 8, as a notification's ticket opens it.
        _routes["GET /5/api/skillevaluations/e1"] = "{\"Id\":\"e1\",\"User\":{\"Id\":\"m7\",\"User\":{\"Id\":\"u7\",\"FirstName\":\"Cy\",\"LastName\":\"Diaz\"}}," +
            "\"Skill\":{\"Id\":\"8\",\"Title\":\"Portal placement\"},\"Location\":\"OR 3\"}";
        _routes["PUT /5/api/skillevaluations/e1/grade"] = "{\"Id\":\"e1\"}";

        // Expected: the skill name, then the comment error text with submit disabled, then the
        // error gone with submit enabled once a comment is typed.
        Assert.Equal("Portal placement / Comment is required. False / True True", Run(nameof(GradeSkill)));
        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("PUT /5/api/skillevaluations/e1/grade")).Split(' ', 3)[2]);
        // Try Again is sent as grade 0, together with the typed comment.
        Assert.Equal((0, "Redo the portal"), ((int)sent["Grade"], (string)sent["Comment"]));
    }

    /// <summary>
    /// The ticket as a notification opens it, Try Again with no comment (the error and submit's
    /// state), then a comment and submit.
    /// </summary>
    internal static async Task<string> GradeSkill()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowSkillTicket("e1");
        var grade = Hosted<GradeSkillFragment>();
        // The screen's fields are read only once its view model has loaded the ticket.
        await WaitFor(() => grade.ViewModel.IsLoaded);
        var view = grade.View;
        var error = view.FindViewById<TextView>(Resource.Id.grade_skill_comment_error);
        var submit = view.FindViewById<Button>(Resource.Id.grade_skill_submit);

        // The grade is picked by the radio button's text; Single throws unless exactly one says
        // "Try Again".
        Descendants(view).OfType<RadioButton>().Single(x => x.Text == "Try Again").PerformClick();
        // Captured before any comment is typed, while the choice requires one.
        var missing = $"{error.Text} {submit.Enabled}";
        // Setting the text directly is enough to clear the error and enable submit, as the next
        // capture checks.
        view.FindViewById<EditText>(Resource.Id.grade_skill_comment).Text = "Redo the portal";
        var commented = $"{error.Visibility == ViewStates.Gone} {submit.Enabled}";
        submit.PerformClick();
        // Once graded, the screen goes back.
        await WaitFor(() => grade.Activity.IsFinishing);
        return $"{view.FindViewById<TextView>(Resource.Id.grade_skill_name).Text} / {missing} / {commented}";
    }

    [Fact]
    public void FacultyDashboard_TriggeringAnEvaluation_OpensItWithItsMemberAndCriteria_AndItsScoresAreSubmitted()
    {
        // The month comes from the current date, so the timeline's open entry is this month.
        var now = DateTime.Now;
        var month = $"{{\"Year\":{now.Year},\"Month\":{now.Month}}}";
        _routes["GET /5/api/monthlyevaluations/assigned"] = "{\"Items\":[]}";
        _routes["GET /5/api/monthlyevaluation/timeline"] = $"{{\"Open\":[{{\"From\":{month},\"To\":{month},\"Frame\":{{\"StartDay\":1,\"EndDay\":5}}}}],\"Upcoming\":[]}}";
        // Two members can be picked on the trigger screen.
        _routes["GET /5/api/monthlyevaluation/subjectsearch"] = "{\"Members\":[{\"Id\":\"m5\",\"User\":{\"Id\":\"u5\",\"FirstName\":\"Bo\",\"LastName\":\"Kim\"}},{\"Id\":\"m6\",\"User\":{\"Id\":\"u6\",\"FirstName\":\"Al\",\"LastName\":\"Moe\"}}]}";
        _routes["POST /5/api/monthlyevaluations"] = "{\"Id\":\"me1\"}";
        // The evaluated member is its sender, as a resident's request to be evaluated has it.
        _routes["GET /5/api/monthlyevaluations/me1"] = $"{{\"Id\":\"me1\",\"Period\":{month},\"Sender\":{{\"Id\":\"m6\",\"User\":{{\"Id\":\"u6\",\"FirstName\":\"Al\",\"LastName\":\"Moe\"}}}}," +
            "\"Metadata\":{\"Criteria\":[{\"Id\":1,\"Title\":\"Knowledge\"},{\"Id\":2,\"Title\":\"Care\"}],\"Scores\":[{\"Id\":3,\"Title\":\"Meets\"},{\"Id\":4,\"Title\":\"Exceeds\"}]}}";

        // Expected: the evaluation screen's type, the sender as "Last, First", then each
        // criterion's title followed by its two score options.
        Assert.Equal("EvaluationActivity: Moe, Al / Knowledge Meets Exceeds Care Meets Exceeds", Run(nameof(TriggerAndSubmit)));
        var created = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/monthlyevaluations?")).Split(' ', 3)[2]);
        // The subject is sent as the member's user id, u6, not as the member id m6.
        Assert.Equal(("12", "u6"), ((string)created["Group"], (string)created["Subject"]));
        var results = JObject.Parse(_requests.Single(x => x.StartsWith("PUT /5/api/monthlyevaluations/me1/results")).Split(' ', 3)[2]);
        // Not a draft; criterion 1 has score 4 (Exceeds) and criterion 2 has score 3 (Meets),
        // matching the radios pressed.
        Assert.Equal((false, 4, 3), ((bool)results["IsDraft"], (int)results["Scoring"]["1"], (int)results["Scoring"]["2"]));
    }

    /// <summary>
    /// The group home's faculty dashboard, its open month's button, the member picked on the
    /// trigger screen, then the evaluation that opens, scored and submitted.
    /// </summary>
    internal static async Task<string> TriggerAndSubmit()
    {
        await SignInToSite();
        // Pushed for group 12, which is the Group the creation request carries.
        ObjectFactory.Instance.Get<INavigationService>().Push<FacultyDashboardViewModel>(new ObjectLink("12", "Ortho"));
        // The dashboard opens as its own activity, the last one started.
        var dashboard = (FacultyDashboardActivity)Instrumentation.Current.Activities.Last();
        (await Shown<Button>(dashboard.FindViewById(Resource.Id.evalmaster_sections), 1)).Single().PerformClick();

        // The open month's button started the trigger screen, now the top activity.
        var trigger = (TriggerEvaluationActivity)Instrumentation.Current.Activities.Last();
        (await Shown<RadioButton>(trigger.FindViewById(Resource.Id.evalmaster_members), 2)).Single(x => x.Text.Contains("Moe")).PerformClick();
        // Triggering posts the new evaluation and opens it once created.
        trigger.FindViewById<Button>(Resource.Id.evalmaster_trigger).PerformClick();
        // The property pattern waits until the top activity is the evaluation and its view model
        // has loaded me1.
        await WaitFor(() => Instrumentation.Current.Activities.LastOrDefault() is EvaluationActivity { ViewModel.IsLoaded: true });

        var evaluation = (EvaluationActivity)Instrumentation.Current.Activities.Last();
        var criteria = evaluation.FindViewById(Resource.Id.evalmaster_criteria);
        // One radio group per criterion, so two groups mean both criteria are built.
        var groups = await Shown<RadioGroup>(criteria, 2);
        // Read before any score is picked, so it lists every title and option in order.
        var shown = string.Join(" ", Descendants(criteria).OfType<TextView>().Select(x => x.Text));
        Descendants(groups[0]).OfType<RadioButton>().Single(x => x.Text == "Exceeds").PerformClick();
        Descendants(groups[1]).OfType<RadioButton>().Single(x => x.Text == "Meets").PerformClick();
        evaluation.FindViewById<Button>(Resource.Id.evalmaster_submit).PerformClick();
        // Submitting puts the results, then the screen finishes; both must be true before the
        // sender text is read.
        await WaitFor(() => !evaluation.ViewModel.Busy && evaluation.IsFinishing);
        return $"{evaluation.GetType().Name}: {evaluation.FindViewById<TextView>(Resource.Id.evalmaster_sender).Text} / {shown}";
    }

    [Fact]
    public void SubmitEvaluation_FromTheResidentDashboard_SendsThePickedFaculty()
    {
        _routes["GET /5/api/monthlyevaluation/recipientlookup"] = "{\"Members\":[{\"Id\":\"m5\",\"User\":{\"Id\":\"u5\",\"FirstName\":\"Bo\",\"LastName\":\"Kim\"}},{\"Id\":\"m6\",\"User\":{\"Id\":\"u6\",\"FirstName\":\"Al\",\"LastName\":\"Moe\"}}]}";
        // The POST is answered with an id; the screen's finish afterwards is what the scenario
        // waits for.
        _routes["POST /5/api/monthlyevaluations"] = "{\"Id\":\"me2\"}";

        Assert.Equal("Select Faculty: Kim, Bo Moe, Al", Run(nameof(SubmitEvaluation)));
        var created = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/monthlyevaluations?")).Split(' ', 3)[2]);
        // The body carries group 12, the picked member's user id u5 as Recipient, and StaffType 1.
        Assert.Equal(("12", "u5", 1), ((string)created["Group"], (string)created["Recipient"], (int)created["StaffType"]));
    }

    /// <summary>
    /// The submit screen as the resident dashboard's available item opens it, its members once
    /// loaded, then a member picked and submitted.
    /// </summary>
    internal static async Task<string> SubmitEvaluation()
    {
        await SignInToSite();
        // Pushed with the parameters the dashboard's item passes, including a fresh Token.
        ObjectFactory.Instance.Get<INavigationService>().Push<Core.Presentation.Evalmaster.SubmitEvaluationViewModel>(new Core.Presentation.Evalmaster.SubmitEvaluationViewModel.Params
        {
            Group = new ObjectLink("12", "Ortho"),
            EvaluationType = Core.Data.Evalmaster.EvaluationType.Faculty,
            Period = new Core.Data.Evalmaster.MonthOfYear(2026, 11),
            Token = Guid.NewGuid(),
        });
        var submit = (SubmitEvaluationActivity)Instrumentation.Current.Activities.Last();
        // Two radio buttons mean the lookup's members are shown.
        var members = await Shown<RadioButton>(submit.FindViewById(Resource.Id.evalmaster_members), 2);
        members.Single(x => x.Text.Contains("Kim")).PerformClick();
        submit.FindViewById<Button>(Resource.Id.evalmaster_submit).PerformClick();
        // The screen finishes after a successful submit.
        await WaitFor(() => submit.IsFinishing);
        return $"{submit.FindViewById<TextView>(Resource.Id.evalmaster_prompt).Text}: {string.Join(" ", members.Select(x => x.Text))}";
    }
}
