using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json.Linq;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Cases.PostNewCase.Steps.Polls.Import;
using Nornetix.Core.Serialization;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Events;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Polls;
using Nornetix.UI.Droid.Features.Sponsors;
using Nornetix.UI.Droid.Fragments.CaseLogs;
using Nornetix.UI.Droid.Fragments.CaseLogs.FacultyMembers;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// An event's home, agenda, overview and sponsors, and the case tools (a poll imported, a
/// procedure's details, a case log entry), hosted as ScreenJobsHost hosts 001's screens; the
/// event and case log screens run in a process of their own, started with the listener as the
/// app's host, and go from screen to screen through the app's own navigation.
/// </summary>
[Collection("App")]
public class EventScreensTests : ScreenJobsHost
{
    private const string Event = "{\"Id\":\"e1\",\"Name\":\"Spine Summit 2027\",\"ShortName\":\"Spine Summit\",\"StartDate\":\"2027-03-04T00:00:00\",\"EndDate\":\"2027-03-05T00:00:00\"," +
        "\"Description\":\"Two days of spine surgery.\",\"Location\":{\"City\":\"Boston\",\"Address\":\"1 Harbor Way\"},\"Chairs\":[{\"Id\":\"101\"}]," +
        "\"Team\":[{\"Id\":\"101\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\",\"Specialty\":\"Spine\"},{\"Id\":\"102\",\"FirstName\":\"Cy\",\"LastName\":\"Do\"}]," +
        "\"Sessions\":[{\"Id\":\"s1\",\"Name\":\"Cervical spine\",\"DayNumber\":1,\"StartTime\":\"08:00:00\",\"Attachments\":{},\"Timeslots\":[]}," +
        "{\"Id\":\"s2\",\"Name\":\"Lumbar spine\",\"DayNumber\":2,\"StartTime\":\"09:00:00\",\"Location\":\"Hall B\",\"Attachments\":{},\"Timeslots\":[{\"Id\":\"t2\",\"Label\":\"Fusion or not\",\"Attachments\":{},\"Speakers\":[{\"Id\":\"102\"}]}]}]," +
        "\"SponsorsLink\":{\"Href\":\"api/events/e1/sponsors\",\"Meta\":{\"Count\":1}}}";

    private const string Sponsors = "{\"Tiers\":[{\"Name\":\"Gold\",\"Type\":3,\"Sponsors\":[{\"Id\":\"7\",\"Name\":\"Acme Implants\",\"Description\":\"Implants since 1950.\"," +
        "\"ConsultingSurgeons\":[{\"Id\":\"101\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\"}],\"IndustryRepresentatives\":[]}]}]}";

    public EventScreensTests(AppHost host) : base(host)
    {
        _routes["GET /api/events/e1"] = Event;
        _routes["GET /api/events/e1/sponsors/featured"] = Sponsors;
        _routes["GET /api/events/e1/sponsors"] = Sponsors;
    }

    [Fact]
    public void EventHome_ShowsTheMenuAndFeaturedSponsors_AndItsAgendaOpensTheSecondDaysSessions()
    {
        var shown = ChildProcess.Run(typeof(EventScreensTests), nameof(EventHomeToAgenda), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("Overview,Agenda,Sponsors,1,Gold,Acme Implants / Thu, March 4,Fri, March 5 / Friday, March 5: 9.00am Lumbar spine,Fusion or not,Cy Do", shown);
    }

    /// <summary>
    /// The event opened as the events listing opens it, its menu rows, then its Agenda row, the
    /// second day's row and the sessions the agenda shows.
    /// </summary>
    internal static async Task<string> EventHomeToAgenda()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowEvent(new ObjectLink("e1", "Spine Summit"));
        var home = await Shown<HomeFragment>();
        await WaitFor(() => RowTexts(home.View).Contains("Acme Implants"));
        var menu = RowTexts(home.View);

        Row(home.View, "Agenda").PerformClick();
        var days = await Shown<DaysListViewFragment>();
        await WaitFor(() => RowTexts(days.View).Count == 2);
        var dates = RowTexts(days.View);

        Row(days.View, "Fri, March 5").PerformClick();
        var agenda = await Shown<AgendaFragment>();
        var list = Descendants(agenda.View).OfType<ListView>().Single();
        await WaitFor(() => list.Adapter.Count == 3);
        var date = Descendants(agenda.View).OfType<TextView>().Single(x => x.Text?.StartsWith("Friday") == true).Text;
        var sessions = Enumerable.Range(0, list.Adapter.Count).Select(i => ((TextView)list.Adapter.GetView(i, null, list)).Text.Split('\n')[0]);

        return $"{string.Join(",", menu)} / {string.Join(",", dates)} / {date}: {string.Join(",", sessions)}";
    }

    [Fact]
    public void EventHome_OverviewShowsTheEventsSections_AndSponsorsListsThemByTier_ASponsorOpeningTheSponsorScreen()
    {
        _routes["GET /5/api/sponsors/7"] = "{\"Id\":\"7\",\"Name\":\"Acme Implants\"}";

        var shown = ChildProcess.Run(typeof(EventScreensTests), nameof(EventOverviewAndSponsors), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("Spine Summit 2027,Two days of spine surgery.,COURSE CHAIRS,Bo Ek / Gold,Acme Implants,Implants since 1950.,CONSULTING SURGEONS,Bo Ek / SponsorViewFragment", shown);
        Assert.Contains(_host.Seen, x => x.StartsWith("POST /api/events/tracksponsor/7/click"));
    }

    /// <summary>
    /// The event's Overview row and what the overview shows, then its Sponsors row, what the
    /// sponsors screen shows, and the screen a tap on the sponsor opens.
    /// </summary>
    internal static async Task<string> EventOverviewAndSponsors()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowEvent(new ObjectLink("e1", "Spine Summit"));
        var home = await Shown<HomeFragment>();
        await WaitFor(() => RowTexts(home.View).Contains("Sponsors"));

        Row(home.View, "Overview").PerformClick();
        var overview = await Shown<OverviewFragment>();
        await WaitFor(() => Texts(overview.View).Contains("COURSE CHAIRS") && Texts(overview.View).Contains("Bo Ek"));
        var sections = Texts(overview.View).Where(x => x is "Spine Summit 2027" or "Two days of spine surgery." or "COURSE CHAIRS" or "Bo Ek").Distinct();

        Row(home.View, "Sponsors").PerformClick();
        var sponsors = await Shown<SponsorsFragment>();
        await WaitFor(() => RowTexts(sponsors.View).Contains("CONSULTING SURGEONS"));
        var rows = RowTexts(sponsors.View).Where(x => !string.IsNullOrEmpty(x)).Select(x => x.StartsWith("Bo") ? "Bo Ek" : x).Distinct();

        Row(sponsors.View, "Acme Implants").PerformClick();
        var sponsor = await Shown<SponsorViewFragment>();

        return $"{string.Join(",", sections)} / {string.Join(",", rows)} / {sponsor.GetType().Name}";
    }

    [Fact]
    public void EventPolls_APollVoted_ShowsItsResults_AndSendsTheChosenOption()
    {
        _routes["GET /api/events/e1"] = Event.Replace("\"SponsorsLink\"", "\"PollsLink\":{\"Href\":\"api/events/e1/polls\",\"Meta\":{\"Count\":1}},\"SponsorsLink\"");
        _routes["GET /api/events/e1/polls"] = "{\"Total\":1,\"Items\":[{\"Id\":\"201\",\"Identifier\":\"P1\",\"Question\":\"Fuse a stenosis?\"}]}";
        _routes["GET /5/api/poll/201"] = "{\"Id\":\"201\",\"Definition\":{\"Question\":\"Fuse a stenosis?\",\"Options\":[{\"Id\":1,\"Text\":\"Decompress\"},{\"Id\":2,\"Text\":\"Fuse\"}]}}";
        _routes["POST /5/api/poll/201/voting"] = "{\"PollId\":\"201\",\"Votes\":[{\"OptionId\":1,\"Count\":3,\"Total\":4},{\"OptionId\":2,\"Count\":1,\"Total\":4}]}";

        var shown = ChildProcess.Run(typeof(EventScreensTests), nameof(EventPollVoted), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("Polls,1 / P1,Fuse a stenosis? / Decompress,75%,Fuse,25%", shown);
        var vote = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/poll/201/voting")).Split(' ', 3)[2]);
        Assert.Equal(2, (int)vote["OptionId"]);
    }

    /// <summary>
    /// The event's Polls row, the polls it lists, then the poll opened, its second option chosen
    /// and voted: the results its page shows.
    /// </summary>
    internal static async Task<string> EventPollVoted()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowEvent(new ObjectLink("e1", "Spine Summit"));
        var home = await Shown<HomeFragment>();
        await WaitFor(() => RowTexts(home.View).Contains("Polls"));
        var menu = RowTexts(home.View).SkipWhile(x => x != "Polls").Take(2);

        Row(home.View, "Polls").PerformClick();
        var polls = await Shown<PollsViewFragment>();
        await WaitFor(() => RowTexts(polls.View).Contains("Fuse a stenosis?"));
        var listed = RowTexts(polls.View).Where(x => x is "P1" or "Fuse a stenosis?");

        Row(polls.View, "Fuse a stenosis?").PerformClick();
        var slider = await Shown<Nornetix.UI.Droid.Features.Polls.PollSliderViewFragment>();
        // The poll's page in the slider, once loaded.
        static IEnumerable<Fragment> Below(Fragment fragment) => fragment.ChildFragmentManager.Fragments.SelectMany(x => Below(x).Prepend(x));
        IEnumerable<Fragment> Pages() => Below(slider).Where(x => x.View != null);
        Nornetix.UI.Droid.Fragments.Case.Polls.CasePollUnVotedFragment page = null;
        await WaitFor(() => (page = Pages().OfType<Nornetix.UI.Droid.Fragments.Case.Polls.CasePollUnVotedFragment>().FirstOrDefault(x => Texts(x.View).Contains("Fuse"))) != null);
        Row(page.View, "Fuse").PerformClick();
        page.View.FindViewById(Resource.Id.voteButtonLayout).PerformClick();
        Nornetix.UI.Droid.Fragments.Case.Polls.CasePollVotedFragment voted = null;
        await WaitFor(() => (voted = Pages().OfType<Nornetix.UI.Droid.Fragments.Case.Polls.CasePollVotedFragment>().FirstOrDefault()) != null && RowTexts(voted.View).Contains("25%"));

        return $"{string.Join(",", menu)} / {string.Join(",", listed)} / {string.Join(",", RowTexts(voted.View))}";
    }

    [Fact]
    public async Task EventOverview_Register_OpensTheRegistrationPage_AndTracksTheLead()
    {
        // Registering sends the event's id as an integer.
        _routes["GET /api/events/1"] = Event.Replace("\"Id\":\"e1\"", "\"Id\":\"1\",\"RegistrationUrl\":\"https://example.com/spine\"");
        var respond = _host.Respond;
        string lead = null;
        _host.Respond = (request, body) =>
        {
            if (request.Url.AbsolutePath == "/api/events/tracklead")
                lead = body;
            return respond(request, body);
        };
        var activity = Open(typeof(OverviewViewModel), new ObjectLink("1", "Spine Summit"), typeof(OverviewFragment));
        var overview = ((FragmentActivity)activity).SupportFragmentManager.Fragments.OfType<OverviewFragment>().Single();
        await WaitFor(() => Descendants(overview.View).OfType<Android.Widget.Button>().Any(x => x.Text == "Register" && x.Visibility == ViewStates.Visible));

        Button(overview.View, "Register").PerformClick();
        await WaitFor(() => lead != null);

        var page = Instrumentation.Current.StartedIntents.Last();
        Assert.Equal((Intent.ActionView, "https://example.com/spine"), (page.Action, page.Data?.ToString()));
        Assert.Equal((1, "https://example.com/spine"), ((int)JObject.Parse(lead)["EventId"], (string)JObject.Parse(lead)["Link"]));
    }

    [Fact]
    public void AddPoll_PushedWithItsCallback_OpensTheAttachmentForm_AndAttachHandsThePollBack()
    {
        var shown = ChildProcess.Run(typeof(EventScreensTests), nameof(AddPollAttachment), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("AddPollFragment Attach / Which graft? closed", shown);
    }

    /// <summary>
    /// The poll attachment pushed as a reply's attachments push it, its form filled and its Attach
    /// button pressed.
    /// </summary>
    internal static async Task<string> AddPollAttachment()
    {
        await SignInToSite();
        PostingPoll attached = null;
        ObjectFactory.Instance.Get<INavigationService>().Push<AddPollViewModel>(new AddPollViewModel.Parameters { Callback = poll => attached = poll });
        var form = await Shown<AddPollFragment>();
        var activity = form.Activity;
        var poll = form.ViewModel.Poll;
        poll.Question.Set("Which graft?");
        poll.Options.ElementAt(0).Set("Auto");
        poll.Options.ElementAt(1).Set("Allo");

        Button(form.View, poll.SaveButton.Title).PerformClick();
        await WaitFor(() => attached != null && activity.IsFinishing);

        return $"{form.GetType().Name} {poll.SaveButton.Title} / {attached?.Data.Question ?? "none"} {(activity.IsFinishing ? "closed" : "open")}";
    }

    [Fact]
    public async Task ImportPoll_FindsThePollById_AndImportLinksItToTheNewCase_ThenCloses()
    {
        _routes["GET /5/api/cases/polls/77"] = "{\"Id\":77,\"Question\":\"Which graft?\",\"Options\":[{\"Id\":1,\"Description\":\"Auto\"},{\"Id\":2,\"Description\":\"Allo\"}]}";
        _routes["PUT /5/api/cases/42/polls/link"] = "{\"Id\":501,\"Question\":\"Which graft?\",\"IsImported\":true,\"Options\":[{\"Id\":11,\"Description\":\"Auto\"},{\"Id\":12,\"Description\":\"Allo\"}]}";
        // The new case, as its first step saved it.
        ObjectFactory.Instance.Get<IPostingCase>().PatientInfo.ReadDataFrom(new CasePatientInfo { Id = 42 });
        var activity = Open(typeof(ImportPollViewModel), string.Empty, typeof(ImportPollFragment));
        var fragment = ((FragmentActivity)activity).SupportFragmentManager.Fragments.OfType<ImportPollFragment>().Single();

        Descendants(fragment.View).OfType<EditText>().First().Text = "77";
        Button(fragment.View, "FIND").PerformClick();
        await WaitFor(() => Texts(fragment.View).Contains("Which graft?"));

        Assert.Contains("Which graft?", Texts(fragment.View));
        Button(fragment.View, "IMPORT").PerformClick();
        await WaitFor(() => activity.IsFinishing);

        var link = _requests.Single(x => x.StartsWith("PUT /5/api/cases/42/polls/link")).Split(' ', 3);
        Assert.Equal(77, (int)JObject.Parse(link[2])["poll_id"]);
        Assert.True(activity.IsFinishing);
        // The case's own poll, as the link answered it, joins the case's polls (the Imported tab).
        Assert.Contains(ObjectFactory.Instance.Get<IPostingCase>().Polls, x => x.IsImported && x.Data.Id == 501);
    }

    [Fact]
    public async Task ProcedureDetails_AWrittenProcedureIsSavedIntoTheCase_AndTheModalCloses()
    {
        var procedure = ObjectFactory.Instance.Get<IPostingCase>().Procedures.New();
        var intent = new Intent().SetModelType(typeof(ProcedureDetailsViewModel)).SetFragmentType(typeof(ProcedureDetailsFragment)).SetParametersByRef(procedure);
        var activity = Instrumentation.Current.Launch(typeof(UniversalFragmentHostActivity), intent);
        _activities.Add(activity);
        var fragment = ((FragmentActivity)activity).SupportFragmentManager.Fragments.OfType<ProcedureDetailsFragment>().Single();

        Descendants(fragment.View).OfType<EditText>().First().Text = "Knee arthroscopy";
        Button(fragment.View, "ADD PROCEDURE").PerformClick();
        await WaitFor(() => activity.IsFinishing);

        Assert.True(procedure.IsSaved);
        Assert.Equal("Knee arthroscopy", fragment.ViewModel.Description.CurrentValue);
        Assert.True(activity.IsFinishing);
    }

    [Fact]
    public async Task EditVideo_TheUploadedVideosDetailsSaved_PutsItsMetadata_AndGoesBack()
    {
        _routes["PUT /5/api/cases/42/videos/9/metadata"] = "{\"Id\":9,\"FileName\":\"knee.mp4\",\"VideoType\":1,\"Description\":\"Arthroscopy, medial portal\"}";
        var postingCase = ObjectFactory.Instance.Get<IPostingCase>();
        postingCase.PatientInfo.ReadDataFrom(new CasePatientInfo { Id = 42 });
        var video = postingCase.Videos.New();
        video.ReadDataFrom(new VideoMetadata { Id = 9, FileName = "knee.mp4", VideoType = VideoType.PatientVideo, OperationType = OperationType.Preoperative.Key, Description = "Before" });
        var intent = new Intent().SetModelType(typeof(EditVideoViewModel)).SetFragmentType(typeof(EditVideoFragment)).SetParametersByRef(video);
        var activity = Instrumentation.Current.Launch(typeof(UniversalFragmentHostActivity), intent);
        _activities.Add(activity);
        var fragment = ((FragmentActivity)activity).SupportFragmentManager.Fragments.OfType<EditVideoFragment>().Single();

        var description = Descendants(fragment.View).OfType<EditText>().Single();
        Assert.Equal("Before", description.Text);
        description.Text = "Arthroscopy, medial portal";
        Button(fragment.View, "SAVE").PerformClick();
        await WaitFor(() => _navigation.Calls.Contains("Back"));

        var put = _requests.Single(x => x.StartsWith("PUT /5/api/cases/42/videos/9/metadata")).Split(' ', 3);
        Assert.Equal("Arthroscopy, medial portal", (string)JObject.Parse(put[2])["Description"]);
        Assert.Equal(new[] { "Back" }, _navigation.Calls);
    }

    [Fact]
    public void CaseLogEditor_ANewEntryWrittenAndConfirmed_IsPostedWithItsFields()
    {
        _routes["GET /5/api/caselogs/hospitals"] = "[{\"Id\":\"3\",\"Title\":\" General Hospital\"},{\"Id\":\"4\",\"Title\":\"City Clinic\"}]";
        _routes["GET /5/api/caselogs/facultymembers"] = "{\"Total\":1,\"Items\":[{\"Id\":\"101\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\",\"Specialty\":\"Spine\"}]}";

        var shown = ChildProcess.Run(typeof(EventScreensTests), nameof(CaseLogEntry), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("Log Case (CPT): General Hospital,City Clinic / Bo Ek / closed", shown);
        var post = _requests.Single(x => x.StartsWith("POST /5/api/caselogs")).Split(' ', 3);
        var sent = JObject.Parse(post[2]);
        Assert.Equal(("MRN-7", 40, 4, 101, 12), ((string)sent["MedicalRecordNumber"], (int)sent["Age"], (int)sent["GroupLocationId"], (int)sent["FacultyUserId"], (int)sent["TopicId"]));
    }

    /// <summary>
    /// The case log editor opened as a technique's case logs open it for a new entry: the fields
    /// typed, a hospital and a faculty member picked, Submit confirmed with Yes.
    /// </summary>
    internal static async Task<string> CaseLogEntry()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowEditCaseForm("12", null);
        var editor = await Shown<CaseLogEditorFragment>();
        // The hospitals are added one by one once loaded: the last one there.
        await WaitFor(() => editor.ViewModel.IsLoaded && Descendants(editor.View).OfType<RadioButton>().Any(x => x.Text == "City Clinic"));
        var title = editor.ViewModel.Title;
        var hospitals = Descendants(editor.View).OfType<RadioButton>().Select(x => x.Text).ToList();

        Descendants(editor.View).OfType<EditText>().Single(x => x.Hint == "Medical record number").Text = "MRN-7";
        Descendants(editor.View).OfType<EditText>().Single(x => x.Hint == "Age").Text = "40";
        Descendants(editor.View).OfType<RadioButton>().Single(x => x.Text == "City Clinic").PerformClick();
        Button(editor.View, "Faculty member").PerformClick();
        var activity = (FragmentActivity)Instrumentation.Current.Activities.Last();
        var popup = activity.SupportFragmentManager.Fragments.OfType<CaseLogFacultyMembersFragmentPopup>().Single();
        var members = Descendants(popup.View).OfType<ListView>().Single();
        await WaitFor(() => members.Adapter?.Count == 1);
        members.PerformItemClick(members.Adapter.GetView(0, null, members), 0, 0);
        var faculty = Descendants(editor.View).OfType<Android.Widget.Button>().Single(x => x.Text.StartsWith("Bo")).Text;

        Button(editor.View, "Submit").PerformClick();
        await WaitFor(() => Android.Views.WindowManagerGlobal.Instance.Windows.OfType<AlertDialog>().Any());
        Android.Views.WindowManagerGlobal.Instance.Windows.OfType<AlertDialog>().Last().GetButton((int)DialogButtonType.Positive).PerformClick();
        await WaitFor(() => activity.IsFinishing);

        return $"{title}: {string.Join(",", hospitals)} / {faculty} / {(activity.IsFinishing ? "closed" : "open")}";
    }

    /// <summary>
    /// Starts the screen as the app's navigation does: the intent names the view model and
    /// carries its serialized parameters.
    /// </summary>
    private Activity Open(Type modelType, object parameters, Type fragmentType)
    {
        var intent = new Intent().SetModelType(modelType).SetParameters(Serializer.Current.Serialize(parameters)).SetFragmentType(fragmentType);
        var activity = Instrumentation.Current.Launch(typeof(UniversalFragmentHostActivity), intent);
        _activities.Add(activity);
        return activity;
    }

    /// <summary>
    /// The fragment of type T on the top activity, once the navigation has started it there.
    /// </summary>
    private static async Task<T> Shown<T>() where T : Fragment
    {
        T Find() => (Instrumentation.Current.Activities.LastOrDefault() as FragmentActivity)?.SupportFragmentManager.Fragments.OfType<T>().FirstOrDefault();
        // Resumed: its view and its child screens' views made and bound (the app opens it on
        // another thread, where the fragment is listed with its view before they are).
        await WaitFor(() => Find()?.IsResumed == true);
        return Find() ?? throw new InvalidOperationException($"{typeof(T).Name} is not shown.");
    }

    /// <summary>
    /// The texts of a screen's list rows, in order.
    /// </summary>
    private static List<string> RowTexts(View view) =>
        Descendants(view).OfType<RecyclerView>().SelectMany(list => list.Children()).SelectMany(Texts).Where(x => !string.IsNullOrEmpty(x)).ToList();

    /// <summary>
    /// The list row that shows the text.
    /// </summary>
    private static View Row(View view, string text)
    {
        View row = Descendants(view).OfType<TextView>().First(x => x.Text == text);
        while (row.Parent is not RecyclerView)
            row = (View)row.Parent;
        return row;
    }

    private static Android.Widget.Button Button(View view, string text) =>
        Descendants(view).OfType<Android.Widget.Button>().First(x => x.Text == text);
}
