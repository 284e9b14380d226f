/*
 * Drives the message, group discussion and profile editor screens against ScreenJobsHost's
 * listener. Each test fills _routes with JSON answers keyed by "METHOD path", shows a screen, acts
 * on its views through their texts, then checks what it read and the request lines gathered in
 * _requests as "METHOD path?query body". Screens that need only their parameters are hosted in
 * this process with Host. Screens reached through the app's navigation, or whose services build
 * URLs from the BaseUrl setting, run as internal static scenarios in a child process, which
 * returns a summary string for the fact to compare. The constructor wraps _host.Respond so that
 * profile requests under /2/api/users/ are recorded and routed too; a test that overrides Respond
 * wraps that wrapper in turn, so its own answer is checked first.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.Presentation;
using Nornetix.CrossCutting;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.Core.Presentation.Messages;
using Nornetix.Core.Serialization;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Messages;
using Nornetix.UI.Droid.Features.ProfileUpdate;
using Nornetix.UI.Droid.Fragments.Comments;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// The screens of messages, group discussions and profile editing on the Android stand-in, hosted
/// as ScreenJobsHost hosts them; the profile's requests (site 2) are recorded too.
/// </summary>
[Collection("App")]
public class MessagesScreensTests : ScreenJobsHost
{
    /// <summary>
    /// The profile the editors open with, and the answer to GET /2/api/users/u7. Asserted values
    /// trace back to it: SpecialtyId 9 and Country US reappear in the basic data post,
    /// SocialMediaLinkId 3 with type 1 in the social media post, the education entry of type 1 in
    /// the education editor, and the expertise ACL is the tag the tags test deletes.
    /// </summary>
    private const string Profile = "{\"Id\":\"u7\",\"FirstName\":\"Ann\",\"LastName\":\"Lee\",\"Title\":\"MD\",\"Country\":\"US\",\"SpecialtyId\":9,\"Specialty\":\"Knee\",\"Position\":\"Attending\",\"AccountEmail\":\"ann@example.com\"," +
        "\"UserProfileInfo\":{\"ProfileTabsPrivacySetting\":{\"PublicationsTabSetting\":3,\"CommentsTabSetting\":3},\"Biography\":\"Knee surgeon.\",\"Expertise\":[\"ACL\"],\"PracticeName\":\"Knee Co\",\"OfficeCountry\":\"US\",\"ProfessionalInfo\":{\"ProfessionalPathId\":1}," +
        "\"EducationInfo\":[{\"School\":\"Boston University\",\"EducationType\":1}],\"Affiliations\":[{\"HospitalId\":7,\"HospitalName\":\"Boston General\"}]," +
        "\"SocialMediaLinks\":[{\"SocialMediaLinkId\":3,\"SocialMediaTypeId\":1,\"Link\":\"https://twitter.com/annlee\"}]}}";

    /// <summary>
    /// Lookup lists answered for GET /2/api/users/userbasicdatadictionaries, which the basic data
    /// and primary practice editors ask for; its one country carries the code US, the same as the
    /// profile's Country.
    /// </summary>
    private const string Dictionaries = "{\"Titles\":[\"MD\"],\"Positions\":[\"Attending\",\"Industry\"],\"Specialties\":{\"9\":\"Orthopaedics\"},\"Subspecialties\":[\"Knee\"]," +
        "\"Countries\":[{\"Id\":1,\"Name\":\"United States\",\"TwoLettersCode\":\"US\",\"States\":[{\"Id\":1,\"Name\":\"Massachusetts\"}]}],\"ProfessionalPaths\":[{\"Id\":1,\"Name\":\"Clinical\"}]," +
        "\"ProfessionalLevels\":[],\"Timezones\":[],\"IndustryTypes\":[\"Pharma\"]}";

    // The user's comments and publications, which Update Profile lists.
    private const string NoItems = "{\"Total\":0,\"Items\":[],\"SearchHits\":{\"Total\":0,\"Items\":[]},\"ResultsMap\":{},\"TotalResultsCount\":0,\"SortFiltersForResult\":[]}";

    /// <summary>
    /// Each default is set only while it is still unset (the null check and ??=), so whatever an
    /// earlier test in the process installed is kept.
    /// </summary>
    public MessagesScreensTests(AppHost host) : base(host)
    {
        // The editors move their results to the app's UI scheduler, which App.Initialize sets up;
        // this host has no main thread, so the work goes on where it ends.
        if (App.Schedulers == null)
            typeof(App).GetProperty(nameof(App.Schedulers))!.SetValue(null, new App.SchedulersImpl { UI = System.Reactive.Concurrency.ImmediateScheduler.Instance, Background = System.Reactive.Concurrency.TaskPoolScheduler.Default });
        // Update Profile's lists of comments and publications are asked for at the app's host,
        // which this process has not; their failure is shown as the app shows errors.
        ExceptionHandler.ErrorPresenter ??= (Nornetix.Core.Infrastructure.Helpers.IAlertPresenter)CompositionRootTests.Nothing.For(typeof(Nornetix.Core.Infrastructure.Helpers.IAlertPresenter));
        // The previous handler stays the fallback for every request this wrapper does not answer
        // itself.
        var respond = _host.Respond;
        _host.Respond = (request, body) =>
        {
            var path = request.Url.AbsolutePath;
            // Anything outside the profile API passes to the previous handler untouched: it is
            // neither recorded here nor looked up in _routes.
            if (!path.StartsWith("/2/api/users/"))
                return respond(request, body);
            // Every profile request except those on the u7 path is recorded, whatever its method,
            // so the profile's own loads never crowd the lines the tests search.
            if (path != "/2/api/users/u7")
            {
                // TrimEnd drops the trailing space a request without a body leaves. The route
                // lookup below uses the path without its query, so "GET
                // /2/api/users/hospitals?query=..." matches the key "GET /2/api/users/hospitals".
                _requests.Enqueue($"{request.HttpMethod} {path}{request.Url.Query} {body}".TrimEnd());
            }

            // The profile's routes (the signed-in user's among them) answer what the test sets.
            return _routes.TryGetValue($"{request.HttpMethod} {path}", out var json) ? (200, json) : respond(request, body);
        };
    }

    /// <summary>
    /// Hosts the conversation of message 1 in this process and sends a reply: the draft is posted
    /// under message 1, its answer names the new message 9, and only then can the publish of 9 find
    /// its route.
    /// </summary>
    [Fact]
    public async Task Conversation_ShowsItsMessages_AndAReplySentIsDraftedAndPublished()
    {
        // The thread page lists the newest message first; message 1 is the conversation's first
        // message, the one the screen is opened for.
        _routes["GET /5/api/messagingsystem/messages/thread/desc"] = "{\"Total\":2,\"Items\":[" +
            "{\"MessageId\":2,\"OriginalMessageId\":1,\"MessageSubject\":\"Knee clinic\",\"MessageBody\":\"Yes, I can take it.\",\"CreatedOn\":\"2026-12-10T10:00:00Z\",\"FromUserID\":\"u7\"}," +
            "{\"MessageId\":1,\"MessageSubject\":\"Knee clinic\",\"MessageBody\":\"Can you cover Friday?\",\"CreatedOn\":\"2026-12-10T09:00:00Z\",\"FromUserID\":\"2\"}]}";
        // The draft's answer decides the publish path, so the id here and the publish route's id
        // must agree.
        _routes["POST /5/api/messagingsystem/messages/1/draft"] = "{\"MessageId\":9}";
        _routes["POST /5/api/messagingsystem/messages/9/publish"] = "{\"MessageId\":9,\"OriginalMessageId\":1,\"MessageBody\":\"See you there\"}";
        // After a send the screen asks for the part of the thread after a given time; this empty
        // part adds nothing to the shown list.
        _routes["GET /5/api/messagingsystem/messages/thread/desc/part"] = "{\"Total\":0,\"Items\":[]}";
        var fragment = new MessageFragment();
        fragment.SetParametersReference(new MessageViewModel.Params { OriginalMessageId = 1 });
        Host(fragment);
        // The thread loads asynchronously, so the test waits for its older message before typing.
        await WaitFor(() => Texts(fragment.View).Contains("Can you cover Friday?"));
        // Single also checks that the reply input is the only edit field on the screen.
        var input = Descendants(fragment.View).OfType<EditText>().Single();
        input.Text = "See you there";
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "SEND").PerformClick();
        // The publish path uses the id the draft returned, so once the publish is seen the draft
        // request has already gone out.
        await WaitFor(() => _requests.Any(x => x.StartsWith("POST /5/api/messagingsystem/messages/9/publish")));

        Assert.Contains("Yes, I can take it.", Texts(fragment.View));
        // The title is the subject after a "Thread: " prefix.
        Assert.Equal("Thread: Knee clinic", fragment.NavigationItem.Title);
        // A recorded line is "METHOD path body"; splitting into at most three parts keeps a JSON
        // body that contains spaces whole in draft[2].
        var draft = _requests.Single(x => x.StartsWith("POST /5/api/messagingsystem/messages/1/draft")).Split(' ', 3);
        Assert.Equal("See you there", (string)JObject.Parse(draft[2])["Text"]);
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/messagingsystem/messages/9/publish"));
    }

    /// <summary>
    /// The thread used by the reply and delete tests: two messages, newest first, both in
    /// conversation 1.
    /// </summary>
    private const string Thread = "{\"Total\":2,\"Items\":[" +
        "{\"MessageId\":2,\"OriginalMessageId\":1,\"MessageSubject\":\"Knee clinic\",\"MessageBody\":\"Yes, I can take it.\",\"CreatedOn\":\"2026-12-10T10:00:00Z\",\"FromUserID\":\"u7\"}," +
        "{\"MessageId\":1,\"OriginalMessageId\":1,\"MessageSubject\":\"Knee clinic\",\"MessageBody\":\"Can you cover Friday?\",\"CreatedOn\":\"2026-12-10T09:00:00Z\",\"FromUserID\":\"2\"}]}";

    /// <summary>
    /// The conversation of message 1 hosted, its replies drafted as 9; a reply typed and sent.
    /// </summary>
    private async Task<MessageFragment> Reply(MessageFragment fragment, string text)
    {
        _routes["GET /5/api/messagingsystem/messages/thread/desc"] = Thread;
        _routes["POST /5/api/messagingsystem/messages/1/draft"] = "{\"MessageId\":9}";
        _routes["POST /5/api/messagingsystem/messages/9/publish"] = "{\"MessageId\":9,\"OriginalMessageId\":1}";
        // A null fragment means a new screen, hosted and waited for; passing an earlier one sends
        // the next reply from the same screen, whose list already holds the first.
        if (fragment == null)
        {
            fragment = new MessageFragment();
            fragment.SetParametersReference(new MessageViewModel.Params { OriginalMessageId = 1 });
            Host(fragment);
            await WaitFor(() => Texts(fragment.View).Contains("Can you cover Friday?"));
        }

        // Counting publishes before the send lets the wait below notice this send's publish: on a
        // second reply the count goes from 1 to 2.
        var published = _requests.Count(x => x.StartsWith("POST /5/api/messagingsystem/messages/9/publish"));
        Descendants(fragment.View).OfType<EditText>().Single().Text = text;
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "SEND").PerformClick();
        await WaitFor(() => _requests.Count(x => x.StartsWith("POST /5/api/messagingsystem/messages/9/publish")) > published);
        return fragment;
    }

    /// <summary>
    /// A one-message part of conversation 1, from u7, with the given id, body and time; the doubled
    /// braces are literal JSON braces in the interpolated string.
    /// </summary>
    private static string Part(string id, string text, string time) =>
        $"{{\"Total\":1,\"Items\":[{{\"MessageId\":{id},\"OriginalMessageId\":1,\"MessageBody\":\"{text}\",\"CreatedOn\":\"{time}\",\"FromUserID\":\"u7\"}}]}}";

    [Fact]
    public async Task Reply_OfEightyCharacters_IsSentAndShownWhole()
    {
        // Eighty characters exactly, a length the assertion below checks so the test keeps its
        // premise.
        var text = "Friday works: I will take the knee clinic list, the two add-ons and a late cast.";
        // The reply comes back as message 9 in the part the screen asks for after sending, which
        // is how it reaches the list.
        _routes["GET /5/api/messagingsystem/messages/thread/desc/part"] = Part("9", text, "2026-12-14T09:00:00Z");

        var fragment = await Reply(null, text);
        // The whole text must appear as one string among the screen's texts, so a shortened text
        // would not match.
        await WaitFor(() => Texts(fragment.View).Contains(text));

        Assert.Equal(80, text.Length);
        Assert.Contains(text, Texts(fragment.View));
        var draft = _requests.Single(x => x.StartsWith("POST /5/api/messagingsystem/messages/1/draft")).Split(' ', 3);
        // The draft carries all 80 characters, not only what the screen shows.
        Assert.Equal(text, (string)JObject.Parse(draft[2])["Text"]);
    }

    [Fact]
    public async Task SecondReply_ShowsOnce_AndTheFirstStaysOnce()
    {
        // Answers the first reply as message 9 at the earlier time.
        _routes["GET /5/api/messagingsystem/messages/thread/desc/part"] = Part("9", "First note", "2026-12-14T09:00:00Z");
        var fragment = await Reply(null, "First note");
        await WaitFor(() => Texts(fragment.View).Contains("First note"));
        // The server answers what lies after the part's time: the second reply alone.
        _routes["GET /5/api/messagingsystem/messages/thread/desc/part"] = Part("10", "Second note", "2026-12-14T09:01:00Z");
        // Same screen again, so the second reply's part joins the list the first one filled.
        await Reply(fragment, "Second note");
        await WaitFor(() => Texts(fragment.View).Contains("Second note"));

        // Each note shows exactly once: the second part holds only message 10, so a count of 2 for
        // the first note would mean the list repeated a row it already had.
        Assert.Equal((1, 1), (Texts(fragment.View).Count(x => x == "First note"), Texts(fragment.View).Count(x => x == "Second note")));
        // Each part request's startingFrom value: the recorded path and query get a throwaway
        // scheme and host so Uri can hand over the query string for parsing.
        var since = _requests.Where(x => x.StartsWith("GET /5/api/messagingsystem/messages/thread/desc/part?"))
            .Select(x => DateTime.Parse(System.Web.HttpUtility.ParseQueryString(new Uri("http://h" + x.Split(' ')[1]).Query)["startingFrom"])).ToList();
        // One part request per send, and the second starts later than the first, so the start the
        // screen asks from moves forward.
        Assert.Equal(2, since.Count);
        Assert.True(since[1] > since[0]);
    }

    [Fact]
    public void Delete_InAThread_DeletesItsConversationAsTheInboxRowDoes()
    {
        // Only the thread's route is set; the DELETE gets whatever the base handler gives and is
        // checked only in _requests.
        _routes["GET /5/api/messagingsystem/messages/thread/desc"] = Thread;

        // The scenario opens the thread through the app's navigation, so it runs in a child
        // process started with the listener's BaseUrl.
        var shown = ChildProcess.Run(typeof(MessagesScreensTests), nameof(ThreadDeleted), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // The summary is the thread's title, the dialog's first text and whether the thread's
        // activity is finishing.
        Assert.Equal("Thread: Knee clinic / Сonfirm delete / left True", shown);
        // The thread lists the newest first (2); the conversation is message 1, as the inbox row deletes it.
        Assert.Contains(_requests, x => x.StartsWith("DELETE /5/api/messagingsystem/messages/1?"));
    }

    /// <summary>
    /// The conversation of message 1 opened through the app's navigation, its Delete, and the
    /// confirmation's Ok.
    /// </summary>
    internal static async Task<string> ThreadDeleted()
    {
        await SignInToSite();
        // OriginalMessageId picks conversation 1; SelectedMessageTime is set to the current time.
        ObjectFactory.Instance.Get<INavigationService>().Push<MessageViewModel>(new MessageViewModel.Params { OriginalMessageId = 1, SelectedMessageTime = DateTime.UtcNow });
        // The pushed screen is the only MessageFragment on the newest activity.
        var thread = ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.OfType<MessageFragment>().Single();
        // Delete is pressed only after the view model reports Ready.
        await WaitFor(() => thread.ViewModel.Ready);
        Descendants(thread.View).OfType<Button>().Single(x => x.Text == "Delete").PerformClick();
        // The confirmation is a Dialog among the window manager's windows, and the wait ends once
        // one appears.
        await WaitFor(() => Android.Views.WindowManagerGlobal.Instance.Windows.OfType<Dialog>().Any());
        // The newest dialog's content view holds its question and its buttons.
        var dialog = Android.Views.WindowManagerGlobal.Instance.Windows.OfType<Dialog>().Last().FindViewById(Android.Resource.Id.Content);
        // The first non-empty text is taken as the question.
        var question = Texts(dialog).FirstOrDefault(x => !string.IsNullOrEmpty(x));
        Descendants(dialog).OfType<Button>().Single(x => x.Text == "Ok").PerformClick();
        // A finishing activity is how the thread leaving after the confirmed delete shows here.
        await WaitFor(() => thread.Activity.IsFinishing);

        return $"{thread.NavigationItem.Title} / {question} / left {thread.Activity.IsFinishing}";
    }

    [Fact]
    public async Task EducationEditor_ShowsTheEntryItOpensFor()
    {
        var fragment = new UpdateEducationFragment();
        // EducationType.Undergraduate is posted as Type 1, the type of the profile's one education
        // entry.
        fragment.SetParametersReference(new UpdateEducationViewModel.InitParameters { Profile = Serializer.Current.Deserialize<UserInfo>(Profile), EducationType = EducationType.Undergraduate });
        Host(fragment);

        var search = Descendants(fragment.View).OfType<Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchFieldView>().Single();
        // The search control fills in asynchronously, so its text is awaited before asserting.
        await WaitFor(() => Texts(search).Contains("Boston University"));
        Assert.Contains("Boston University", Texts(search));
        // The same school must also stand in the edit field under the Undergraduate label.
        Assert.Equal("Boston University", Field(fragment.View, "Undergraduate").Text);
    }

    [Fact]
    public async Task NewMessageToAPerson_TypedAndSent_IsDraftedToThatPersonAndPublished()
    {
        // A new conversation's draft is posted with no message id in its path; its answer, 12, is
        // the id the publish route is keyed on.
        _routes["POST /5/api/messagingsystem/messages/draft"] = "{\"MessageId\":12}";
        _routes["POST /5/api/messagingsystem/messages/12/publish"] = "{\"MessageId\":12}";
        var fragment = new MessageEditorFragment();
        // As a person's profile opens it: that person is the recipient.
        fragment.SetParametersReference(new MessageEditorViewModel.Params { ToUserInfo = new UserInfo { Id = "9", FirstName = "Bo", LastName = "Ek" } });
        Host(fragment);

        // Leaving out the To field, the remaining edit fields in view order are the subject and
        // then the body.
        var fields = Descendants(fragment.View).OfType<EditText>().Where(x => x.Hint != "To").ToList();
        fields[0].Text = "Knee clinic";
        fields[1].Text = "Can you cover Friday?";
        var send = Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "SEND");
        // Read before sending: the recipient's full name from the parameters must already be
        // shown.
        var shown = Texts(fragment.View).Contains("Bo Ek");
        send.PerformClick();
        await WaitFor(() => _requests.Any(x => x.StartsWith("POST /5/api/messagingsystem/messages/12/publish")));
        Assert.True(shown);
        var draft = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/messagingsystem/messages/draft")).Split(' ', 3)[2]);
        // The recipient's string id "9" is posted as the number 9 under ToUserID.
        Assert.Equal((9, "Knee clinic", "Can you cover Friday?"), ((int)draft["ToUserID"], (string)draft["Subject"], (string)draft["Body"]));
    }

    [Fact]
    public async Task UpdateProfile_ShowsTheProfilesSections_AndEditBiographyPresentsItsEditor()
    {
        // Update Profile loads the profile, then the user's comments and authored search, both
        // answered with the empty NoItems page.
        _routes["GET /2/api/users/u7"] = Profile;
        _routes["GET /2/api/users/comments/u7"] = _routes["GET /5/api/authoredsearch"] = NoItems;
        var fragment = new EditProfileFragment();
        Host(fragment);
        // The sections are made on the load's thread; the social media rows come last.
        await WaitFor(() => Texts(fragment.View).Contains("Twitter: https://twitter.com/annlee"));

        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Edit Biography").PerformClick();

        var shown = Texts(fragment.View);
        Assert.Contains("Ann Lee, MD", shown);
        Assert.Contains("Knee surgeon.", shown);
        Assert.Contains("Undergraduate: Boston University", shown);
        Assert.Contains("Boston General", shown);
        // The biography editor is presented, not pushed: the last call recorded by _navigation is
        // Present.
        Assert.Equal("Present", _navigation.Calls.Last());
    }

    [Fact]
    public async Task BasicDataEditor_SavingAChangedName_PostsTheBasicData_AndCloses()
    {
        // Hosts the basic data editor once its dictionaries have loaded.
        var fragment = await BasicDataEditor();

        // Only the first name changes; every other posted value must come unchanged from the
        // profile.
        Field(fragment.View, "First name").Text = "Anna";
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Save").PerformClick();
        await WaitFor(() => _requests.Any(x => x.StartsWith("POST /2/api/users/updatebasicdata")));
        // After the save request the editor closes, which shows as its activity finishing.
        await WaitFor(() => fragment.Activity.IsFinishing);

        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("POST /2/api/users/updatebasicdata")).Split(' ', 3)[2]);
        // Specialty 9 and country US are the profile's SpecialtyId and Country, sent back as they
        // were.
        Assert.Equal(("Anna", "Lee", "ann@example.com", 9, "US"), ((string)sent["FirstName"], (string)sent["LastName"], (string)sent["AccountEmail"], (int)sent["Specialty"], (string)sent["Country"]));
        Assert.True(fragment.Activity.IsFinishing);
    }

    [Fact]
    public async Task BasicDataEditor_AnEmptyFirstName_ShowsOnItsField_AndNothingIsSaved()
    {
        var fragment = await BasicDataEditor();

        var firstName = Field(fragment.View, "First name");
        // An empty first name must fail validation before any request is made.
        firstName.Text = "";
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Save").PerformClick();
        // Nothing is expected to happen, so there is no event to wait for; a short fixed pause
        // gives the save a chance to act before the checks.
        await Task.Delay(200);
        // Only the emptied field shows the invalid border; the last name, left as it was, must
        // not.
        Assert.True(Invalid(firstName));
        Assert.False(Invalid(Field(fragment.View, "Last name")));
        Assert.DoesNotContain(_requests, x => x.StartsWith("POST /2/api/users/updatebasicdata"));
        Assert.False(fragment.Activity.IsFinishing);
    }

    private async Task<UpdateBasicDataFragment> BasicDataEditor()
    {
        // The dictionaries the editor loads before it builds its fields.
        _routes["GET /2/api/users/userbasicdatadictionaries"] = Dictionaries;
        var fragment = new UpdateBasicDataFragment();
        // A freshly deserialized profile each call, so one test's edits never reach another's.
        fragment.SetParametersReference(Serializer.Current.Deserialize<UserInfo>(Profile));
        Host(fragment);
        // Waits for the First name label, which Field needs to find the edit field beneath it.
        await WaitFor(() => Texts(fragment.View).Contains("First name"));
        return fragment;
    }

    [Fact]
    public async Task BiographyEditor_SavingTheText_PostsTheBiography()
    {
        var fragment = new UpdateBiographyFragment();
        fragment.SetParametersReference(Serializer.Current.Deserialize<UserInfo>(Profile));
        Host(fragment);

        Field(fragment.View, "Biography").Text = "Knee and hip surgeon.";
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Save").PerformClick();
        await WaitFor(() => _requests.Any(x => x.StartsWith("POST /2/api/users/updatebiography")));

        // The biography is posted as a bare, quoted JSON string, not as an object.
        Assert.Equal("POST /2/api/users/updatebiography \"Knee and hip surgeon.\"", _requests.Single(x => x.StartsWith("POST /2/api/users/updatebiography")));
    }

    [Fact]
    public async Task EducationEditor_SavingANameTypedOutsideTheNewSystem_PostsTheEducation()
    {
        var fragment = new UpdateEducationFragment();
        fragment.SetParametersReference(new UpdateEducationViewModel.InitParameters { Profile = Serializer.Current.Deserialize<UserInfo>(Profile), EducationType = EducationType.Undergraduate });
        Host(fragment);

        // The education is not in the new system: its name is typed.
        Descendants(fragment.View).OfType<Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls.TitledCheckboxView>().Single().PerformClick();
        // After the checkbox switches the editor to a typed name, the field under the
        // Undergraduate label takes it.
        Field(fragment.View, "Undergraduate").Text = "Tufts University";
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Save").PerformClick();
        await WaitFor(() => _requests.Any(x => x.StartsWith("POST /2/api/users/updateusereducation")));

        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("POST /2/api/users/updateusereducation")).Split(' ', 3)[2]);
        // Type 1 is the undergraduate kind; ShowFromNewSystem false marks the name as typed rather
        // than picked.
        Assert.Equal((1, false, "Tufts University"), ((int)sent["Type"], (bool)sent["ShowFromNewSystem"], (string)sent["Title"]));
    }

    [Fact]
    public async Task EducationEditor_ASaveTheServerRefuses_LeavesTheProfileAsItWas()
    {
        var respond = _host.Respond;
        // Only the education save fails, with status 500; every other request keeps the handlers
        // set up before.
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/2/api/users/updateusereducation"
            ? (500, "{\"Message\":\"Not saved\"}")
            : respond(request, body);
        // Kept in a variable so the test can check afterwards the very object the editor was
        // given.
        var profile = Serializer.Current.Deserialize<UserInfo>(Profile);
        var fragment = new UpdateEducationFragment();
        fragment.SetParametersReference(new UpdateEducationViewModel.InitParameters { Profile = profile, EducationType = EducationType.Undergraduate });
        Host(fragment);

        Descendants(fragment.View).OfType<Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls.TitledCheckboxView>().Single().PerformClick();
        Field(fragment.View, "Undergraduate").Text = "Tufts University";
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Save").PerformClick();
        // A refused save brings no further request to wait for, so a fixed pause lets the failure
        // run its course.
        await Task.Delay(500);

        Assert.False(fragment.Activity.IsFinishing);
        // The profile's school is still the original one, so the refused save changed nothing in
        // the object the editor holds.
        Assert.Equal("Boston University", profile.UserProfileInfo.EducationInfo.Single().School);
    }

    [Fact]
    public async Task HospitalEditor_SearchingByName_ListsTheHospitals_AndTappingOneAddsIt()
    {
        // The hospital search answers a JSON array of one hospital, id 8.
        _routes["GET /2/api/users/hospitals"] = "[{\"HospitalId\":8,\"HospitalName\":\"Mass Children's\"}]";
        var fragment = new UpdateHospitalAffilationFragment();
        fragment.SetParametersReference(Serializer.Current.Deserialize<UserInfo>(Profile));
        Host(fragment);

        // The name typed here becomes the query parameter of the hospitals request.
        Field(fragment.View, "Enter the name of the hospital").Text = "Mass";
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Search").PerformClick();
        await WaitFor(() => Texts(fragment.View).Contains("Mass Children's"));
        // Each result is a button labelled with the hospital's name; tapping one adds the
        // affiliation with a PUT.
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Mass Children's").PerformClick();
        await WaitFor(() => _requests.Any(x => x.StartsWith("PUT /2/api/users/hospitalaffiliation")));

        // Query gives the values of the two named parameters; only query's is checked.
        Assert.Equal("Mass", Query(_requests.First(x => x.StartsWith("GET /2/api/users/hospitals")), "query", "city").Item1);
        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("PUT /2/api/users/hospitalaffiliation")).Split(' ', 3)[2]);
        // The PUT names the tapped hospital by its id, 8.
        Assert.Equal(8, (int)sent["HospitalId"]);
    }

    [Fact]
    public async Task PrimaryPracticeEditor_SavingAChangedName_PostsThePractice()
    {
        _routes["GET /2/api/users/userbasicdatadictionaries"] = Dictionaries;
        var fragment = new UpdatePrimaryPracticeFragment();
        fragment.SetParametersReference(Serializer.Current.Deserialize<UserInfo>(Profile));
        Host(fragment);
        // Waits for the practice name label, which Field needs to find the edit field under it.
        await WaitFor(() => Texts(fragment.View).Contains("Enter Practice Name"));

        Field(fragment.View, "Enter Practice Name").Text = "Knee Clinic";
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Save").PerformClick();
        await WaitFor(() => _requests.Any(x => x.StartsWith("POST /2/api/users/updateuserpractice")));

        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("POST /2/api/users/updateuserpractice")).Split(' ', 3)[2]);
        // The country comes from the profile unchanged.
        Assert.Equal(("Knee Clinic", "US"), ((string)sent["Name"], (string)sent["Country"]));
    }

    [Fact]
    public async Task PrimaryPracticeEditor_ASaveTheServerRefuses_KeepsTheEditorOpen()
    {
        _routes["GET /2/api/users/userbasicdatadictionaries"] = Dictionaries;
        var respond = _host.Respond;
        // Only the practice save fails, with status 500.
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/2/api/users/updateuserpractice"
            ? (500, "{\"Message\":\"Not saved\"}")
            : respond(request, body);
        var fragment = new UpdatePrimaryPracticeFragment();
        fragment.SetParametersReference(Serializer.Current.Deserialize<UserInfo>(Profile));
        Host(fragment);
        await WaitFor(() => Texts(fragment.View).Contains("Enter Practice Name"));

        Field(fragment.View, "Enter Practice Name").Text = "Knee Clinic";
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Save").PerformClick();
        await Task.Delay(500);

        Assert.False(fragment.Activity.IsFinishing);
        // The editor stays open with the typed name still in its field.
        Assert.Equal("Knee Clinic", Field(fragment.View, "Enter Practice Name").Text);
    }

    [Fact]
    public async Task SocialMediaEditor_SavingTheLink_PostsTheLinkOfItsKind()
    {
        // Any JSON object serves as the save's answer.
        _routes["POST /2/api/users/savesocialmedialink"] = "{}";
        var fragment = new UpdateSocialMediaFragment();
        // The editor is opened for the kind of link the profile already holds: type 1, link id 3.
        fragment.SetParametersReference(new UpdateSocialMediaViewModel.InitParameters { Profile = Serializer.Current.Deserialize<UserInfo>(Profile), SocialMediaType = SocialMediaType.Twitter });
        Host(fragment);

        Field(fragment.View, "Enter Profile Link").Text = "https://twitter.com/ann";
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Save").PerformClick();
        await WaitFor(() => _requests.Any(x => x.StartsWith("POST /2/api/users/savesocialmedialink")));

        var sent = JObject.Parse(_requests.Single(x => x.StartsWith("POST /2/api/users/savesocialmedialink")).Split(' ', 3)[2]);
        // The post carries the existing link's id 3 and type 1 together with the new link.
        Assert.Equal((3, 1, "https://twitter.com/ann"), ((int)sent["SocialMediaLinkId"], (int)sent["SocialMediaTypeId"], (string)sent["Link"]));
    }

    [Fact]
    public async Task TagsEditor_AddingATagAndDeletingOne_ShowsAndPostsTheTagsLeft()
    {
        var fragment = new UpdateTagsFragment();
        fragment.SetParametersReference(Serializer.Current.Deserialize<UserInfo>(Profile));
        Host(fragment);
        // Types a tag into the screen's only edit field and presses the button with the given
        // text.
        void Click(string tag, string button)
        {
            Descendants(fragment.View).OfType<EditText>().Single().Text = tag;
            Descendants(fragment.View).OfType<Button>().Single(x => x.Text == button).PerformClick();
        }

        // ACL comes from the profile's expertise; Meniscus is added after it.
        Click("Meniscus", "Add");
        var added = Texts(fragment.View).Where(x => x is "ACL" or "Meniscus").ToList();
        // A tag not listed is not deleted; a listed one's own row goes.
        Click("Hip", "Delete");
        // Hip was never listed, so its delete leaves both rows; deleting ACL removes its own row.
        Click("ACL", "Delete");
        var left = Texts(fragment.View).Where(x => x is "ACL" or "Meniscus").ToList();
        Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "Save Tags").PerformClick();
        await WaitFor(() => _requests.Any(x => x.StartsWith("POST /2/api/users/updateclinicalspecialities")));

        // The tags post is a JSON array of the names left, here only Meniscus.
        var sent = JArray.Parse(_requests.Single(x => x.StartsWith("POST /2/api/users/updateclinicalspecialities")).Split(' ', 3)[2]);
        Assert.Equal(new[] { "ACL", "Meniscus" }, added);
        Assert.Equal(new[] { "Meniscus" }, left);
        Assert.Equal(new[] { "Meniscus" }, sent.Select(x => (string)x));
    }

    /// <summary>
    /// The edit field under the text that labels it, as a user finds it.
    /// </summary>
    private static EditText Field(View root, string label)
    {
        // All views under root, in the order Descendants yields them.
        var shown = Descendants(root).ToList();
        // The label must be a TextView that is not an EditText, since EditText derives from
        // TextView and an edit field holding the same text would otherwise match.
        var at = shown.FindIndex(x => x is TextView and not EditText && ((TextView)x).Text == label);
        // The first edit field after the label. If no label matches, FindIndex gives -1, Skip(-1)
        // skips nothing and the first edit field in the whole view comes back; First throws when
        // there is none.
        return shown.Skip(at).OfType<EditText>().First();
    }

    /// <summary>
    /// Whether the field's frame shows the invalid state's border.
    /// </summary>
    private static bool Invalid(EditText field)
    {
        // Walks up from the field's parent to the FieldView frame that draws the border; a field
        // outside any FieldView reaches a null parent and throws.
        var frame = (View)field.Parent;
        while (frame is not Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.FieldView)
            frame = (View)frame.Parent;
        // Invalid means the frame's BackgroundDrawable has the invalid state color as its border;
        // any other background counts as valid.
        return frame.Background is Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles.BackgroundDrawable background
            && background.BorderColor == Nornetix.Core.Presentation.Cases.PostNewCase.Styles.CaseStyles.InvalidStateColor.AndroidColor();
    }

    [Fact]
    public void GroupDiscussion_ShowsItsComments_AndACommentTypedAndSentIsPosted()
    {
        // One comment, id 301, whose id becomes the below value of the next page's request.
        _routes["GET /5/api/comments/range"] = "{\"Comments\":[{\"Id\":\"301\",\"Text\":\"The January rota is posted.\",\"Author\":{\"Id\":\"2\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\"},\"Rating\":{\"Value\":{\"Score\":0,\"VotesCount\":0}}}],\"Total\":1}";
        // The draft answers 502, the id the publish route is keyed on.
        _routes["POST /5/api/comments/draft"] = "{\"Id\":502}";
        _routes["POST /5/api/comments/502/publish"] = "{\"Id\":502,\"Text\":\"Swaps are on the board\",\"Rating\":{\"Value\":{\"Score\":0,\"VotesCount\":0}}}";
        var respond = _host.Respond;
        // The member may post comments; the page below the last comment holds none.
        _host.Respond = (request, body) =>
        {
            if (request.Url.AbsolutePath == "/5/api/membership")
                return (200, "{\"Permissions\":[\"PostComments\"]}");
            var answer = respond(request, body);
            // A range request with a non-empty below gets an empty page: the first request, with
            // no below, gets the routed comment, and the next page, below 301, brings none, which
            // ends the loading.
            return string.IsNullOrEmpty(request.QueryString["below"]) ? answer : (200, "{\"Comments\":[],\"Total\":1}");
        };
        // Only the child process's requests are kept.
        _requests.Clear();

        // The comments' service builds the site's URLs from the app's host setting, so the screen
        // runs in a process started with it.
        var shown = ChildProcess.Run(typeof(MessagesScreensTests), nameof(GroupDiscussion), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("The January rota is posted. / Residents' announcements / loading ended True / input emptied True", shown);
        // The range requests in the order they came.
        var ranges = _requests.Where(x => x.StartsWith("GET /5/api/comments/range")).ToList();
        // The first range asks for group g1's comments.
        Assert.Equal(("g1", "Group"), Query(ranges[0], "id", "type"));
        // The next page is asked for below the last comment, once: it holds none, so loading ends.
        Assert.Equal(new[] { "", "301" }, ranges.Select(x => Query(x, "below", "take").Item1));
        var draft = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/comments/draft")).Split(' ', 3)[2]);
        // The draft targets the group, g1, with the typed text.
        Assert.Equal(("Swaps are on the board", "g1"), ((string)draft["Text"], (string)draft["Target"]["Id"]));
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/comments/502/publish"));
    }

    /// <summary>
    /// A group's discussion opened as the group home's announcements open it; a comment typed into
    /// its input and sent.
    /// </summary>
    internal static async Task<string> GroupDiscussion()
    {
        // The host has no main thread, so the app's UI scheduler would be the pool; the thread's
        // updates go one at a time, as on Android's main thread.
        ((App.SchedulersImpl)App.Schedulers).UI = new System.Reactive.Concurrency.EventLoopScheduler();
        await SignInToSite();
        var fragment = new CommentThreadFragment();
        fragment.SetParametersReference(new CommentThreadViewModel.Parameters { Title = "Residents' announcements", Target = new ContentLink { Id = "g1", Type = ItemType.Group } });
        // The discussion is shown in a plain FragmentActivity launched for it, the fragment added
        // to the activity's content view.
        var activity = (FragmentActivity)Instrumentation.Current.Launch(typeof(FragmentActivity), new Intent());
        activity.SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();
        // Waits for the first page's comment before reading anything.
        await WaitFor(() => Texts(fragment.View).Contains("The January rota is posted."));
        var comment = Texts(fragment.View).FirstOrDefault(x => x == "The January rota is posted.");
        // The thread's "load more" row goes once a page brings no more comments.
        bool Loading() => fragment.ViewModel.Thread.Items.OfType<Nornetix.Core.Presentation.Comments.Threads.CommentThread.LoaderItem>().Any();
        // Waits until the loader item is gone, which follows the empty second page.
        await WaitFor(() => !Loading());
        var loaded = !Loading();
        var input = Descendants(fragment.View).OfType<EditText>().Single();
        var send = Descendants(fragment.View).OfType<Button>().Single(x => x.Text == "SEND");

        // Typed and sent as the user would: the input's text, then SEND.
        input.Text = "Swaps are on the board";
        send.PerformClick();
        // The form empties once the comment is published.
        await WaitFor(() => input.Text == string.Empty);

        // The summary holds the comment shown, the screen's title, whether loading ended and
        // whether the input emptied.
        return $"{comment} / {fragment.NavigationItem.Title} / loading ended {loaded} / input emptied {input.Text == string.Empty}";
    }

    [Fact]
    public void Messages_TheInboxListsItsMessages_AndARowOpensItsConversation()
    {
        // The unread count, a bare number, shows in the Inbox row as Inbox (1).
        _routes["GET /5/api/messagingsystem/messages/unreadcount"] = "1";
        // One unread inbox message, id 4.
        _routes["GET /5/api/messagingsystem/messages"] = "{\"Total\":1,\"Items\":[{\"MessageId\":4,\"MessageSubject\":\"Journal club\",\"MessageBody\":\"The ACL paper\",\"IsRead\":false,\"CreatedOn\":\"2026-12-08T15:30:00Z\",\"FromUserFirstname\":\"Cy\",\"FromUserLastname\":\"Mo\"}]}";
        // The conversation of message 4, which the inbox row opens.
        _routes["GET /5/api/messagingsystem/messages/thread/desc"] = "{\"Total\":1,\"Items\":[{\"MessageId\":4,\"MessageSubject\":\"Journal club\",\"MessageBody\":\"The ACL paper\",\"CreatedOn\":\"2026-12-08T15:30:00Z\",\"FromUserID\":\"3\"}]}";
        _requests.Clear();

        // The messages' service builds the site's URLs from the app's host setting, so the screens
        // run in a process started with it.
        var shown = ChildProcess.Run(typeof(MessagesScreensTests), nameof(MessagesFolders), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("Inbox (1),Sent,Deleted / Cy Mo Journal club / MessageFragment Journal club", shown);
        // The inbox is asked for with messageType 0.
        Assert.Equal("0", Query(_requests.First(x => x.StartsWith("GET /5/api/messagingsystem/messages?")), "messageType", "take").Item1);
        // The last thread request is for message 4, the row tapped.
        Assert.StartsWith("GET /5/api/messagingsystem/messages/thread/desc?messageId=4", _requests.Last(x => x.Contains("/thread/desc")));
    }

    /// <summary>
    /// The messages menu opened as the account menu opens it, its Inbox, then the inbox's message.
    /// </summary>
    internal static async Task<string> MessagesFolders()
    {
        await SignInToSite();
        // Opens the messages menu as the account menu does.
        ObjectFactory.Instance.Get<INavigationService>().ShowMessagesSubmenu();
        // SingleOrDefault gives null while a screen is not yet shown, so the waits can poll for
        // it.
        T Top<T>() where T : Fragment => ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.OfType<T>().SingleOrDefault();
        var menu = Top<MessagesSubmenuFragment>();
        var folders = menu.View.FindViewById<ListView>(Nornetix.UI.Droid.Resource.Id.messages_submenu_list);
        // Waits for the menu's loaded flag; a short fixed pause follows before its rows are read.
        await WaitFor(() => menu.ViewModel.IsLoaded);
        await Task.Delay(100);
        // A row's text is its non-empty texts joined by spaces, read from a view the adapter makes
        // for position i.
        string Row(ListView list, int i) => string.Join(" ", Texts(list.Adapter.GetView(i, null, list)).Where(x => !string.IsNullOrEmpty(x)));
        var menuRows = string.Join(",", Enumerable.Range(0, folders.Adapter.Count).Select(i => Row(folders, i)));

        // Position 0 is Inbox; no row view is passed, only the position.
        folders.PerformItemClick(null, 0, 0);
        await WaitFor(() => Top<MessagesFragment>() != null);
        var inbox = Top<MessagesFragment>();
        var list = inbox.View.FindViewById<ListView>(Nornetix.UI.Droid.Resource.Id.messages_list);
        await WaitFor(() => list.Adapter.Count > 0);
        // A row view the adapter makes for the first message; clicking it opens the conversation.
        var row = list.Adapter.GetView(0, null, list);
        var shownRow = string.Join(" ", new[] { Nornetix.UI.Droid.Resource.Id.message_sender, Nornetix.UI.Droid.Resource.Id.message_subject }.Select(id => row.FindViewById<TextView>(id).Text));

        row.PerformClick();
        // Waits for the conversation's screen to appear and report Ready before reading its title.
        await WaitFor(() => Top<MessageFragment>()?.ViewModel.Ready == true);
        var thread = Top<MessageFragment>();

        return $"{menuRows} / {shownRow} / {thread.GetType().Name} {thread.NavigationItem.Title}";
    }

    [Fact]
    public void AddImage_OpenedFromAReply_HostsItsScreenWithTheAttachingCallback()
    {
        // The screen opens through the app's navigation, so it runs in a child process.
        var shown = ChildProcess.Run(typeof(MessagesScreensTests), nameof(AddImage), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("AddImageFragment Image Attachment / callback True", shown);
    }

    /// <summary>
    /// The image attachment's screen opened as a reply's attachments open it: its parameters hold
    /// the callback that attaches the picked image, so they travel by reference.
    /// </summary>
    internal static async Task<string> AddImage()
    {
        await SignInToSite();
        // Set by the callback, so the summary can tell whether Attach reached it.
        var attached = false;
        // The parameters carry the callback, a delegate, so they reach the screen by reference
        // rather than serialized.
        ObjectFactory.Instance.Get<INavigationService>().Push<Nornetix.Core.Presentation.Messages.Chat.Reply.AddImageViewModel>(
            new Nornetix.Core.Presentation.Messages.Chat.Reply.AddImageViewModel.Parameters { Callback = _ => attached = true });
        var screen = ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments
            .OfType<Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Images.AddImageFragment>().Single();
        // The screen's image: a picked one makes Attach hand it to the callback.
        var bitmap = new SkiaSharp.SKBitmap(4, 4);
        // A 4 by 4 bitmap filled with one color is the picked image.
        bitmap.Erase(SkiaSharp.SKColors.Teal);
        // Setting the view model's image takes the place of picking one.
        screen.ViewModel.Image.Set(new Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries.ImageFromSkiaSharp(bitmap));
        // Runs Attach's operation directly and awaits it, so the callback's effect can be read
        // right after.
        await screen.ViewModel.Attach.Operation.Run();

        return $"{screen.GetType().Name} {screen.ViewModel.Title} / callback {attached}";
    }

    [Fact]
    public void UpdateProfile_ABiographySavedInItsEditor_ShowsOnUpdateProfile()
    {
        // Update Profile loads the profile and the two empty lists from these routes.
        _routes["GET /2/api/users/u7"] = Profile;
        _routes["GET /2/api/users/comments/u7"] = _routes["GET /5/api/authoredsearch"] = NoItems;

        // The editors open through the app's navigation, so the screens run in a process started
        // as the app starts.
        var shown = ChildProcess.Run(typeof(MessagesScreensTests), nameof(BiographySaved), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // The summary names the editor, the profile screen after the editor ends with the
        // biography shown under its heading, and whether the editor finished.
        Assert.Equal("UpdateBiographyFragment / EditProfileFragment biography Knee and hip surgeon. / editor closed True", shown);
        // The save reached the listener from the child process.
        Assert.Contains(_requests, x => x.StartsWith("POST /2/api/users/updatebiography"));
    }

    /// <summary>
    /// Update Profile opened as the account menu opens it, its biography's editor, a new text
    /// saved, then Update Profile again.
    /// </summary>
    internal static async Task<string> BiographySaved()
    {
        await SignInToSite();
        // Opens Update Profile as the account menu does, with no parameters.
        ObjectFactory.Instance.Get<INavigationService>().Push<EditProfileViewModel>();
        T Top<T>() where T : Fragment => ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.OfType<T>().SingleOrDefault();
        var profile = Top<EditProfileFragment>();
        // Waits for the current biography; a short fixed pause follows before the button is
        // pressed.
        await WaitFor(() => Texts(profile.View).Contains("Knee surgeon."));
        await Task.Delay(100);
        Descendants(profile.View).OfType<Button>().Single(x => x.Text == "Edit Biography").PerformClick();
        // The editor is read right after the press, so the push has already put its fragment on
        // the newest activity.
        var editor = Top<UpdateBiographyFragment>();

        Field(editor.View, "Biography").Text = "Knee and hip surgeon.";
        Descendants(editor.View).OfType<Button>().Single(x => x.Text == "Save").PerformClick();
        // The editor's activity finishing marks a completed save.
        await WaitFor(() => editor.Activity.IsFinishing);
        var closed = editor.Activity.IsFinishing;
        // The editor's screen ends, as the device ends a finished activity, and Update Profile's
        // comes back.
        EndAndReturn(editor.Activity, profile.Activity);

        // The biography shown is the text right after the Biography heading, or null when no text
        // follows it.
        return $"{editor.GetType().Name} / {Top<EditProfileFragment>()?.GetType().Name} biography {Texts(profile.View).SkipWhile(x => x != "Biography").Skip(1).FirstOrDefault()} / editor closed {closed}";
    }
}
