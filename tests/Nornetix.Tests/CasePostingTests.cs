/*
 * Posts a case through PostNewCaseViewModel against AppHost's listener and checks the fields'
 * rules, the age worked out from a date of birth, the Android views bound to fields, the step flow
 * and the requests each save sends. The constructor installs a response function that records site
 * 5's requests and answers the token, user, case and related question routes. It then signs in and
 * swaps ObjectFactory.Instance for a factory built around the navigation recorder. Dispose undoes
 * both. NewScreen builds each test's screen from the real PostingCase and the API service, so what
 * the steps save reaches _requests.
 */
using System.Globalization;
using Newtonsoft.Json.Linq;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.CrossCutting;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.DatePickerControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Xunit;
using Nothing = Nornetix.Tests.CompositionRootTests.Nothing;

namespace Nornetix.Tests;

/// <summary>
/// Posting a case through PostNewCaseViewModel with its own steps and PostingCase, signed in as
/// Ann on site 5; the server is AppHost's listener, which records each request's body here.
/// </summary>
[Collection("App")]
public class CasePostingTests : IDisposable
{
    private readonly AppHost _host;
    /// <summary>
    /// The factory in place before the swap; Dispose puts it back so later tests in the "App"
    /// collection get it again.
    /// </summary>
    private readonly IObjectFactory _saved;
    /// <summary>
    /// Records the calls made on INavigationService; tests compare its Calls with names such as
    /// "Back".
    /// </summary>
    private readonly PresentationFoundationTests.Recorder<INavigationService> _navigation = PresentationFoundationTests.Recorder<INavigationService>.Create();
    /// <summary>
    /// One entry per site 5 request, written by the listener's callback and read by the tests.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentQueue<string> _requests = new();

    public CasePostingTests(AppHost host)
    {
        _host = host;
        // Invariant culture, so formatted and parsed values don't depend on the machine's
        // settings.
        Localizer.LocaleResolver = new LocaleResolver(CultureInfo.InvariantCulture);
        _host.Respond = (request, body) =>
        {
            var path = request.Url.AbsolutePath;
            if (path.StartsWith("/5/"))
            {
                // Only paths under /5/ are kept, so sign-in's token and user requests stay out.
                // TrimEnd drops the trailing space of an empty body, and tests split an entry on
                // its first two spaces to reach the body.
                _requests.Enqueue($"{request.HttpMethod} {path} {body}".TrimEnd());
            }

            // The related question route echoes the posted body back; every route not listed
            // answers 200 with "null".
            return (request.HttpMethod, path) switch
            {
                (_, "/token") => (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}"),
                (_, "/2/api/users/u7") => (200, "{\"Id\":\"u7\",\"FirstName\":\"Ann\",\"LastName\":\"Lee\"}"),
                ("POST", "/5/api/cases") => (200, "{\"Id\":42,\"Guid\":\"g42\",\"Procedures\":[]}"),
                ("POST", "/5/api/cases/42/polls/9/relatedQuestions") => (200, body),
                _ => (200, "null"),
            };
        };
        // Signs in against the token and user routes above, so the session is user u7 before any
        // screen is built; Wait blocks the constructor until it ends.
        App.Session.Login(new Credentials { Username = "ann", Password = "secret" }).Wait();
        _saved = ObjectFactory.Instance;
        // Swapped only after login, so sign-in ran with the saved factory.
        ObjectFactory.Instance = new PresentationFoundationTests.NavigationFactory((INavigationService)(object)_navigation, _saved);
    }

    public void Dispose()
    {
        // Restores the factory the constructor replaced, then ends the session.
        ObjectFactory.Instance = _saved;
        App.Session.Logout().Wait();
    }

    [Fact]
    public void RequiredRule_RejectsNoValue_BlankText_NoFile_UnknownEnumAndUndefinedPlaceholders()
    {
        var rule = new FieldIsRequiredRule();

        Assert.False(rule.IsValid(null));
        Assert.False(rule.IsValid(" \t"));
        Assert.False(rule.IsValid(IFile.Empty));
        // 7 is no declared Gender member, so the rule rejects it like the Undefined placeholders
        // below.
        Assert.False(rule.IsValid((Gender)7));
        Assert.False(rule.IsValid(PrivacyLevel.Undefined));
        Assert.False(rule.IsValid(PostViewModel.PostAuthor.Undefined));
        Assert.True(rule.IsValid("x"));
        Assert.True(rule.IsValid(Gender.Female));
        Assert.True(rule.IsValid(CaseStatus.Draft));
        // Authors compare by key, so a rebuilt author list's entries still pass.
        Assert.True(rule.IsValid(new PostViewModel.PostAuthor { Key = "anonymous" }));
    }

    [Fact]
    public void PatientFields_RuleSets_AcceptOnlyWhatTheDraftCanCarry()
    {
        var screen = NewScreen();
        var patient = screen.PatientInfo;

        // Sets each value in turn and keeps those the field flags; the field is left holding the
        // last one.
        static string[] Invalid(EditTextFieldViewModel field, params string[] values) =>
            values.Where(v => { field.Set(v); return field.CurrentIsInvalid; }).ToArray();

        // Age accepts 0 and 150 but not 151 or -1, so its range is 0 to 150 inclusive.
        Assert.Equal(new[] { " ", "12a", "151", "-1" }, Invalid(patient.Age, " ", "12a", "151", "-1", "0", "150"));
        // A blank day is rejected, unlike the optional Identifier below; 5 and 31 pass, 32 fails.
        Assert.Equal(new[] { "", "32", "x" }, Invalid(patient.DayOfBirth, "5", "", "32", "x", "31"));
        Assert.Equal(new[] { "13" }, Invalid(patient.MonthOfBirth, "12", "13", "1"));
        Assert.Equal(new[] { "1799" }, Invalid(patient.YearOfBirth, "1985", "1799", "2200"));
        Assert.Equal(new[] { "  " }, Invalid(patient.ChiefComplaint, "pain", "  ", "cough"));
        // Optional fields take blank text.
        Assert.Empty(Invalid(patient.Identifier, "a", ""));

        // Gender has no blank text, so its Undefined member is what the required rule rejects.
        patient.Gender.Set(Gender.Undefined);
        Assert.True(patient.Gender.CurrentIsInvalid);
    }

    [Fact]
    public void PatientForm_DateOfBirth_TwoDaysBeforeTheBirthday_GivesTheYearsAlreadyFull()
    {
        var patient = NewScreen().PatientInfo;
        // The eighteenth birthday is still two days away, so only 17 full years have passed.
        var birth = DateTime.Today.AddYears(-18).AddDays(2);

        patient.DayOfBirth.Set(birth.Day.ToString());
        patient.MonthOfBirth.Set(birth.Month.ToString());
        patient.YearOfBirth.Set(birth.Year.ToString());

        Assert.Equal("17", patient.Age.CurrentValue);
        // An age worked out from the date of birth is shown and can't be typed over.
        Assert.False(patient.Age.CurrentEnabled);
    }

    [Fact]
    public void PatientForm_DateOfBirth_ADayTheMonthLacks_LeavesAgeToBeTyped()
    {
        var patient = NewScreen().PatientInfo;

        // April has 30 days, so 31/4/1985 makes no date; no age is worked out and Age stays open
        // for typing.
        patient.DayOfBirth.Set("31");
        patient.MonthOfBirth.Set("4");
        patient.YearOfBirth.Set("1985");

        Assert.True(patient.Age.CurrentEnabled);

        patient.DayOfBirth.Set("30");
        Assert.Equal(new FullYears(new DateTime(1985, 4, 30)).Amount.ToString(), patient.Age.CurrentValue);
        Assert.False(patient.Age.CurrentEnabled);
    }

    [Fact]
    public void PatientForm_TextField_WritesWhatTheUserTypesIntoItsField_ShowsTheFieldsValue_UntilUnbound()
    {
        var patient = NewScreen().PatientInfo;
        var subscriptions = new CompositeDisposable();
        // The view binds the Diagnosis field to its input and registers the binding in
        // subscriptions; disposing them ends it in both directions.
        var field = new EditTextWithDescriptionView(Android.App.Application.Context, patient.Diagnosis, FormItemStyle.RequiredInput, subscriptions);
        var input = (EditTextFieldView)field.Input;

        input.Text = "Knee pain";
        Assert.Equal("Knee pain", patient.Diagnosis.CurrentValue);
        Assert.False(patient.Diagnosis.CurrentIsInvalid);

        // Clearing the required field marks it invalid at once.
        input.Text = "";
        Assert.True(patient.Diagnosis.CurrentIsInvalid);

        patient.Diagnosis.Set("Fracture");
        Assert.Equal("Fracture", input.Text);

        // Once unbound, typed text no longer reaches the field.
        subscriptions.Dispose();
        input.Text = "Sprain";
        Assert.Equal("Fracture", patient.Diagnosis.CurrentValue);
    }

    [Fact]
    public void DropDownBoard_PickTakesEffectOnDone_CancelKeepsTheFieldsValue()
    {
        var privacy = NewScreen().Post.PrivacySetting;
        var before = privacy.CurrentValue;
        var other = privacy.DataSource.Items.First(x => x != before);
        var board = new SingleSelectBoard<PrivacyLevel>(Android.App.Application.Context, privacy, new CompositeDisposable());
        new ViewDialogFragment(board);
        // The board's first child is the toolbar, its second wraps the selection view; rows follow
        // DataSource order, so the item's index finds its row.
        var toolbar = (KeyboardToolbar)board.GetChildAt(0);
        var choices = (SelectionView<PrivacyLevel>)((Android.Views.ViewGroup)board.GetChildAt(1)).GetChildAt(0);
        var otherRow = choices.GetChildAt(Array.IndexOf(privacy.DataSource.Items, other));

        // A tap only marks a choice: Cancel leaves the field's value as it was, Done writes the
        // marked item.
        otherRow.PerformClick();
        toolbar.Cancel.PerformClick();
        Assert.Equal(before, privacy.CurrentValue);

        otherRow.PerformClick();
        toolbar.Done.PerformClick();
        Assert.Equal(other, privacy.CurrentValue);
    }

    [Fact]
    public async Task Steps_LeavingThePatientStepSavesIt_InvalidFieldsKeepTheUserThere_NextWalksToTheLastStep()
    {
        var screen = NewScreen();
        var patient = screen.PatientInfo;
        var steps = new List<IStepViewModel>();
        // Current reports each step the screen stands on, so steps lists them in order.
        screen.Current.Subscribe(steps.Add);

        // Asking for Polls first runs the patient step's leave check.
        screen.Set(screen.Polls);
        // The condition never holds, so the test waits the whole given time for any step change
        // before checking that none came.
        await PresentationFoundationTests.WaitFor(() => false, 5);

        // Only the patient step is listed: Diagnosis was blank, the move was refused and no case
        // was created.
        Assert.Equal(new IStepViewModel[] { patient }, steps);
        Assert.True(patient.Diagnosis.CurrentIsInvalid);
        Assert.DoesNotContain(_requests, x => x.StartsWith("POST /5/api/cases "));

        patient.Diagnosis.Set("Knee pain");
        patient.ChiefComplaint.Set("Swelling");
        patient.DayOfBirth.Set("2");
        patient.MonthOfBirth.Set("3");
        patient.YearOfBirth.Set("1985");
        // With the required fields filled, leaving the patient step posts the case before Polls is
        // shown.
        screen.Set(screen.Polls);
        await PresentationFoundationTests.WaitFor(() => steps.Count > 1);

        Assert.Equal(new IStepViewModel[] { patient, screen.Polls }, steps);
        var posted = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/cases ")).Substring("POST /5/api/cases ".Length));
        Assert.Equal("Knee pain", (string)posted["Diagnosis"]);
        Assert.Equal(new DateTime(1985, 3, 2), (DateTime)posted["DateOfBirthday"]);
        Assert.Equal(new FullYears(new DateTime(1985, 3, 2)).Amount, (int)posted["Age"]);
        // Gender was never set, so the form's default went out as Male.
        Assert.Equal("Male", (string)posted["Gender"]);

        // Next goes one step on; the last step stays.
        screen.Next();
        screen.Next();
        screen.Next();
        screen.Next();
        // Three Nexts from Polls reach Post; the fourth adds nothing.
        Assert.Equal(new[] { patient, screen.Polls, screen.References, screen.Share, screen.Post }, steps.Cast<object>().ToArray());
    }

    [Fact]
    public async Task Post_SubmitPostsStep5_SaveForLaterPutsIt_WithAuthorAndPrivacy_AndBothCloseTheScreen()
    {
        var screen = NewScreen();
        // Creates case 42, whose id the step5 paths use.
        await SavePatientStep(screen);

        screen.Post.Author.Set(PostViewModel.PostAuthor.Anonymous);
        screen.Post.PrivacySetting.Set(PrivacyLevel.Collegues);
        // Submit posts step 5 and SaveAndEditLater puts it; each then calls Back, giving the two
        // recorded calls.
        await screen.Post.Submit.Run();
        screen.Post.Author.Set(screen.Post.Author.DataSource.Items[1]);
        await screen.Post.SaveAndEditLater.Run();

        Assert.Equal(
            new[]
            {
                "POST /5/api/cases/42/step5 {\"IsAnonymous\":true,\"PrivacyLevel\":\"Collegues\"}",
                "PUT /5/api/cases/42/step5 {\"IsAnonymous\":false,\"PrivacyLevel\":\"Collegues\"}",
            },
            _requests.Where(x => x.Contains("/step5")));
        Assert.Equal(new[] { "Back", "Back" }, _navigation.Calls);
    }

    [Fact]
    public async Task Post_WithNoAuthor_SendsNothing_AndStaysOnTheScreen()
    {
        var screen = NewScreen();
        await SavePatientStep(screen);

        screen.Post.Author.Set(PostViewModel.PostAuthor.Undefined);
        await screen.Post.Submit.Run();

        // An Undefined author fails the required rule, so Submit neither sends step 5 nor
        // navigates.
        Assert.True(screen.Post.Author.CurrentIsInvalid);
        Assert.DoesNotContain(_requests, x => x.Contains("/step5"));
        Assert.Empty(_navigation.Calls);
    }

    [Fact]
    public async Task RelatedQuestion_PickedForAPoll_IsLinkedWithItsIdAndTitle()
    {
        // The case id 42 and poll id 9 come from the delegates, which give the request path.
        var question = new PostingCaseRelatedQuestion(() => 42, () => 9, ObjectFactory.Instance.Get<IApiService>(), new SiteFive());
        question.ReadDataFrom(new RelatedQuestionViewModel { Id = 302, Title = "ACL reconstruction" });

        await question.Save().InvokeAsync(CancellationToken.None);

        // Split with a count of 3 keeps the whole body, spaces and all, as the third part.
        var linked = JObject.Parse(_requests.Single(x => x.StartsWith("POST /5/api/cases/42/polls/9/relatedQuestions ")).Split(' ', 3)[2]);
        Assert.Equal(302, (int)linked["id"]);
        Assert.Equal("ACL reconstruction", (string)linked["title"]);
    }

    private PostNewCaseViewModel NewScreen()
    {
        // The recorder serves as navigation; search and the main thread are Nothing.For objects,
        // and uploads go to DisabledFileUploadService.
        var screen = new PostNewCaseViewModel(
            new PostingCase(ObjectFactory.Instance.Get<IApiService>(), new SiteFive()),
            (INavigationService)(object)_navigation,
            ObjectFactory.Instance.Get<IAlertPresenter>(),
            (ISearchService)Nothing.For(typeof(ISearchService)),
            new DisabledFileUploadService(),
            new LoggedInUser(),
            (IMainThread)Nothing.For(typeof(IMainThread)));
        // The screen must be initialized with NewCase before its steps are used.
        screen.Initialize(PostNewCaseViewModel.Parameters.NewCase);
        return screen;
    }

    private static async Task SavePatientStep(PostNewCaseViewModel screen)
    {
        var patient = screen.PatientInfo;
        // Direct, so the typed Age is used and no date of birth is needed.
        patient.SetAgeWay = PatientInfoViewModel.WayToSetAge.Direct;
        patient.Diagnosis.Set("Knee pain");
        patient.ChiefComplaint.Set("Swelling");
        patient.Age.Set("40");
        // True means the fields passed and the case was posted; the create route answers with id
        // 42.
        Assert.True(await patient.OnLeave(CancellationToken.None));
    }


    /// <summary>
    /// Tenant "5" makes the API paths start with /5/, matching the routes and the recording filter.
    /// </summary>
    private sealed class SiteFive : ITenantProvider
    {
        public Tenant Current { get; } = new Tenant("5");
    }
}
