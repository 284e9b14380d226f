/*
 * Runs scenarios for case posting, media, polls, tagging and article notes against a local
 * listener. Most Facts register routes, run a static scenario by name in another process through
 * Run, and compare its returned string and the recorded requests. The constructor routes case 42,
 * reached by Guid g42: one image 7 placed in both the heading and an outcome, its upload and
 * metadata endpoints, and the already voted poll 9. PostPicture is shared setup that saves a new
 * case's patient step and uploads a picture. Shown finds a fragment by polling every launched
 * activity's fragment tree. Two Facts instead drive an activity or view models in the test's own
 * process.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Newtonsoft.Json.Linq;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Articles;
using Nornetix.UI.Droid.Features.Cases;
using Nornetix.UI.Droid.Features.Polls.Slider.Details;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Case.Polls;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// A case's media, polls and Edit and an article's notes on 001's screens, each run in a process started
/// as the app starts (its composition root, with the device's upload service), the API at the
/// test's listener.
/// </summary>
[Collection("App")]
public class CaseMediaTests : ScreenJobsHost
{
    /// <summary>
    /// Poll 9 is already voted, with 3 of 5 votes for option 1 and 2 for option 2, so the case's
    /// Polls tab opens the voted page with two answer rows.
    /// </summary>
    private const string Poll = "{\"Id\":\"9\",\"Definition\":{\"Question\":\"Graft?\",\"Options\":[{\"Id\":1,\"Text\":\"Auto\"},{\"Id\":2,\"Text\":\"Allo\"}]},\"Voted\":true," +
        "\"Voting\":{\"PollId\":\"9\",\"Votes\":[{\"OptionId\":1,\"Count\":3,\"Total\":5,\"IsCurrentUserChoice\":true},{\"OptionId\":2,\"Count\":2,\"Total\":5}]}}";

    /// <summary>
    /// Image 7 is the one the upload posts, and its metadata PUT answers with the new description.
    /// The case lists image 7 once but places it in both the heading section and procedure p1's
    /// outcome.
    /// </summary>
    public CaseMediaTests(AppHost host) : base(host)
    {
        _routes["POST /5/api/cases/42/images"] = "{\"Id\":7,\"ImageType\":\"Photo\",\"Description\":\"Knee, front\",\"OperationType\":{\"TimeReference\":0,\"ProcedureNumber\":1},\"ImageUri\":\"http://127.0.0.1/5/api/cases/42/images/7\"}";
        _routes["PUT /5/api/cases/42/images/7/metadata"] = "{\"Id\":7,\"ImageType\":\"Photo\",\"Description\":\"Knee, side\",\"OperationType\":{\"TimeReference\":0,\"ProcedureNumber\":1},\"ImageUri\":\"http://127.0.0.1/5/api/cases/42/images/7\"}";
        _routes["GET /5/api/cases/g42"] = "{\"Id\":\"42\",\"Code\":\"C42\",\"Diagnosis\":\"Meniscal tear\",\"Images\":[{\"Id\":\"7\",\"Url\":\"http://127.0.0.1/5/api/cases/42/images/7\"}],\"Videos\":[],\"Procedures\":[{\"Id\":\"p1\",\"Number\":1,\"OperationPerformed\":\"Meniscal repair\"}]," +
            "\"LinkedPolls\":[{\"Id\":\"9\",\"Voted\":true,\"Responses\":5}],\"Layout\":{\"Heading\":{\"Sections\":[{\"Type\":1,\"Images\":[\"7\"],\"Videos\":[]}]},\"Outcomes\":[{\"Procedure\":\"p1\",\"Sections\":[{\"Type\":3,\"Images\":[\"7\"],\"Videos\":[]}]}]}}";
        _routes["GET /5/api/content/Case/42/userattributes"] = "{\"IsTagged\":false}";
        _routes["GET /5/api/poll/9"] = Poll;
    }

    /// <summary>
    /// Each scenario runs in a child process whose BaseUrl is the listener's address; the string it
    /// returns is what the Fact asserts on.
    /// </summary>
    private string Run(string scenario) =>
        ChildProcess.Run(typeof(CaseMediaTests), scenario, network: true, new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

    [Fact]
    public void PostingACase_APickedPicture_IsUploadedToItsImage_AndShowsOnThePostedCase()
    {
        var shown = Run(nameof(PictureUploadedAndShown));

        // No picked file may be left in the case image folder after the upload, and the posted
        // case's media must list image 7's URL.
        Assert.Equal("kept files 0 / C42: http://127.0.0.1/5/api/cases/42/images/7", shown);
        // The trailing space selects the upload to image 7 itself rather than its /metadata path.
        var upload = _requests.Single(x => x.StartsWith("POST /5/api/cases/42/images/7 "));
        // The upload is multipart with a file name, PNG bytes (whose signature contains the text
        // PNG) and an image/png part.
        Assert.Contains("filename=", upload);
        Assert.Contains("PNG", upload);
        Assert.Contains("Content-Type: image/png", upload);
    }

    internal static async Task<string> PictureUploadedAndShown()
    {
        await PostPicture();
        // Counted after PostPicture has waited for the folder to empty, so 0 is expected.
        var kept = IPostingCase.CaseImageFolderPath.Files.Count();

        // Opened by Guid g42, the route the constructor serves.
        ObjectFactory.Instance.Get<INavigationService>().ShowCase(new ObjectLink("g42", "C42"));
        var page = await Shown<CaseDetailsFragment>(x => x.ViewModel.Case != null && x.ViewModel.Load.State != AsyncOperationState.Running);
        page.View.FindViewById(Resource.Id.case_media_button).PerformClick();
        // The dialog only has to appear; the URLs compared are read from the page's view model.
        var media = await Shown<MediaCollectionDialogFragment>(x => true);

        return $"kept files {kept} / {page.ViewModel.Title}: {string.Join(" ", page.ViewModel.MediaCollection.Items.Select(x => x.Url))}";
    }

    [Fact]
    public void Attachments_AnUploadedImage_IsEditedFromItsRow()
    {
        var shown = Run(nameof(UploadedImageEdited));

        Assert.Equal("Knee, front > Edit Image > Knee, side", shown);
        // The PUT's body must carry the description that was typed in the editor.
        var put = _requests.Single(x => x.StartsWith("PUT /5/api/cases/42/images/7/metadata")).Split(' ', 3);
        Assert.Equal("Knee, side", (string)JObject.Parse(put[2])["Description"]);
    }

    internal static async Task<string> UploadedImageEdited()
    {
        var step = await PostPicture();
        // The row's Edit button is used to locate the row; the row's own texts give the
        // description it shows.
        var row = Descendants(step.View).OfType<AppCompatButton>().First(x => x.Text == "Edit");
        // The row shows "Knee, front" once the saved picture's entry is bound.
        await WaitFor(() => Texts((View)row.Parent).Any(x => x.StartsWith("Knee")));
        var before = Texts((View)row.Parent).Single(x => x.StartsWith("Knee"));

        // Edit is inert until the picture's upload is answered, so it is tapped again until the editor shows.
        EditImageFragment editor = null;
        // At most 60 taps, each waiting up to 25 tries for an editor with metadata; the loop stops
        // as soon as one shows.
        for (var i = 0; i < 60 && editor == null; i++)
        {
            row.PerformClick();
            editor = await Shown<EditImageFragment>(x => x.View != null && x.ViewModel?.Metadata != null, 25);
        }
        // The description is set on the editor's view model, SAVE sends the metadata PUT, and the
        // row updates from its answer.
        editor.ViewModel.Metadata.ContentDescription.Set("Knee, side");
        Descendants(editor.View).OfType<AppCompatButton>().First(x => x.Text == "SAVE").PerformClick();
        await WaitFor(() => Texts((View)row.Parent).Contains("Knee, side"));

        return $"{before} > {editor.ViewModel.Title} > {Texts((View)row.Parent).Single(x => x.StartsWith("Knee"))}";
    }

    /// <summary>
    /// A new case's patient step saved, then on its attachments step the gallery's picture picked
    /// (as the picker sets it), described and saved, once its upload is answered.
    /// </summary>
    private static async Task<AttachmentsFragment> PostPicture()
    {
        // The device gives the app its documents folder, where a picked file is kept until sent.
        Environment.SetEnvironmentVariable("HOME", Path.GetTempPath());
        Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Documents"));
        // The host has no main thread, so the app's UI scheduler would be the pool; its updates go
        // one at a time, as on Android's main thread.
        ((Nornetix.Core.BusinessLogic.App.SchedulersImpl)Nornetix.Core.BusinessLogic.App.Schedulers).UI = new System.Reactive.Concurrency.EventLoopScheduler();
        await SignInToSite();
        // The posting screen for a new case is pushed; its steps are pages of the ViewPager2 found
        // below.
        ObjectFactory.Instance.Get<INavigationService>().Push<PostNewCaseViewModel>(PostNewCaseViewModel.Parameters.NewCase);
        var post = await Shown<PostNewCaseFragment>(x => x.View != null);
        var patient = post.ViewModel.PatientInfo;
        // Direct age entry makes the Age field the one that is read.
        patient.SetAgeWay = PatientInfoViewModel.WayToSetAge.Direct;
        patient.Diagnosis.Set("Meniscal tear");
        patient.ChiefComplaint.Set("Locking");
        patient.Age.Set("36");
        // OnLeave is awaited as leaving the step would run it, so the patient step is saved before
        // moving to attachments.
        await patient.OnLeave(CancellationToken.None);
        var pager = Descendants(post.View).OfType<AndroidX.ViewPager2.Widget.ViewPager2>().Single();
        // The current step is set on the view model; the wait confirms the pager followed it by
        // comparing its item with the attachments step's index in Steps.
        post.ViewModel.Set(post.ViewModel.Attachments);
        await WaitFor(() => pager.CurrentItem == post.ViewModel.Steps.ToList().IndexOf(post.ViewModel.Attachments));
        var step = await Shown<AttachmentsFragment>(x => x.View != null);

        var picture = Path.Combine(Path.GetTempPath(), "knee.png");
        // A real 4 by 3 PNG is encoded with SkiaSharp so that the upload carries PNG bytes, which
        // the upload test checks for.
        using (var bitmap = new SkiaSharp.SKBitmap(4, 3))
        using (var file = File.Create(picture))
            bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100).SaveTo(file);
        var attachments = post.ViewModel.Attachments;
        // The picker is given a PickedFile in the picker's own folder, as the picker would set it
        // after a choice.
        attachments.ImagePicker.Set(new PickedFile(picture, attachments.ImagePicker.FolderPath));
        attachments.ImageMetadata.ContentDescription.Set("Knee, front");
        AppCompatButton save = null;
        // SAVE may not be laid out or visible yet, so the first visible SAVE is awaited before it
        // is clicked.
        await WaitFor(() => (save = Descendants(step.View).OfType<AppCompatButton>().FirstOrDefault(x => x.Text == "SAVE" && x.Visibility == ViewStates.Visible)) != null);
        save.PerformClick();
        // Done when the saved picture's row offers Edit and the folder that kept the picked file
        // is empty, as it is after the upload.
        await WaitFor(() => Descendants(step.View).OfType<AppCompatButton>().Any(x => x.Text == "Edit")
            && !IPostingCase.CaseImageFolderPath.Files.Any());
        return step;
    }

    [Fact]
    public void CaseScreen_AnOutcomeImage_OpensTheCasesMediaAtIt()
    {
        // A heading image first, so the outcome's is the media's second.
        _routes["GET /5/api/cases/g42"] = _routes["GET /5/api/cases/g42"].Replace("\"Images\":[{", "\"Images\":[{\"Id\":\"6\",\"Url\":\"http://127.0.0.1/6\"},{").Replace("\"Type\":1,\"Images\":[\"7\"]", "\"Type\":1,\"Images\":[\"6\"]");

        var shown = Run(nameof(OutcomeImageOpened));

        // The current item is image 7 and the dialog's pager is at index 1, the second of [6, 7].
        Assert.Equal("image.7 shown at 1", shown);
    }

    internal static async Task<string> OutcomeImageOpened()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowCase(new ObjectLink("g42", "C42"));
        var page = await Shown<CaseDetailsFragment>(x => x.ViewModel.Case != null && x.ViewModel.Load.State != AsyncOperationState.Running);
        View image = null;
        // The image row is created asynchronously with the sections, so the wait polls the page's
        // views for its id.
        await WaitFor(() => (image = Descendants(page.View).FirstOrDefault(x => x.Id == Resource.Id.recyclerImageItem)) != null);

        image.PerformClick();
        var dialog = await Shown<MediaCollectionDialogFragment>(x => x.View != null);

        var media = page.ViewModel.MediaCollection;
        // Pairs the view model's current item with the pager's index, so a mismatch between them
        // shows in the result string.
        return $"{media.Items.ElementAt(media.Current.Value).Id} shown at {Descendants(dialog.View).OfType<AndroidX.ViewPager.Widget.ViewPager>().Single().CurrentItem}";
    }

    [Fact]
    public void CaseScreen_AnOutcomeImage_OpensAgainAfterItsMediaIsClosedWithBack()
    {
        var shown = Run(nameof(OutcomeImageOpenedTwice));

        Assert.Equal("image.7 shown at 0 > closed > shown again", shown);
    }

    internal static async Task<string> OutcomeImageOpenedTwice()
    {
        // Runs the single-open scenario first, then finds its page and dialog again through Shown.
        var once = await OutcomeImageOpened();
        var page = await Shown<CaseDetailsFragment>(x => true);
        var first = await Shown<MediaCollectionDialogFragment>(x => x.View != null);

        // Back on the dialog closes it; IsAdded turning false means the fragment has been removed.
        first.Dialog.OnBackPressed();
        await WaitFor(() => !first.IsAdded);
        Descendants(page.View).First(x => x.Id == Resource.Id.recyclerImageItem).PerformClick();
        // x != first excludes the closed dialog, and the wait is limited to 250 tries; the null
        // check turns a missing second dialog into "nothing".
        var again = await Shown<MediaCollectionDialogFragment>(x => x.View != null && x != first, 250);

        return $"{once} > {(first.IsAdded ? "open" : "closed")} > {(again?.Dialog.IsShowing == true ? "shown again" : "nothing")}";
    }

    [Fact]
    public void CaseScreen_EditedTwice_ShowsTheCasesProcedureEachTime()
    {
        // The draft that Edit loads for case 42, with one procedure; both rounds must show this
        // same procedure.
        _routes["GET /5/api/cases/42/draft"] = "{\"PatientInfo\":{\"Id\":42,\"Guid\":\"g42\",\"Diagnosis\":\"Meniscal tear\",\"Gender\":\"Male\",\"Age\":36,\"ChiefComplaint\":\"Locking\"," +
            "\"Procedures\":[{\"Id\":1,\"Description\":\"Meniscal repair\"}]},\"Images\":[],\"Videos\":[]}";

        Assert.Equal("PROCEDURE 1: Meniscal repair > PROCEDURE 1: Meniscal repair", Run(nameof(CaseEditedTwice)));
    }

    /// <summary>
    /// The case page's Edit, back from the posting screen, and Edit again: the procedure each showed, with its title.
    /// </summary>
    internal static Task<string> CaseEditedTwice() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowCase(new ObjectLink("g42", "C42"));
        var page = await Shown<CaseDetailsFragment>(x => x.ViewModel.Case != null && x.ViewModel.Load.State != AsyncOperationState.Running);
        var shown = new List<string>();
        PostNewCaseFragment edit = null;
        // Two rounds: each taps Edit, waits for a posting fragment other than the previous one
        // that shows the chief complaint, then reads the procedure.
        for (var i = 0; i < 2; i++)
        {
            Descendants(page.View).OfType<Android.Widget.Button>().First(x => x.Text == "Edit").PerformClick();
            edit = await Shown<PostNewCaseFragment>(x => x != edit && x.View != null && Texts(x.View).Contains("Locking"));
            // Only 250 tries for the procedure; if it never shows, the round records "Procedure
            // pending" and the expected string is not matched.
            await WaitFor(() => Texts(edit.View).Contains("Meniscal repair"), 250);
            // SkipWhile drops the texts before the PROCEDURE title, and Take(2) keeps that title
            // and the next text, joined as "PROCEDURE 1: Meniscal repair".
            shown.Add(Texts(edit.View).Contains("Meniscal repair") ? string.Join(": ", Texts(edit.View).SkipWhile(x => !x.StartsWith("PROCEDURE")).Take(2)) : "Procedure pending");
            // Back leaves the posting screen, and EndAndReturn is given both activities so that
            // the next round taps Edit on the case page again.
            edit.Activity.OnBackPressed();
            EndAndReturn(edit.Activity, page.Activity);
        }

        return string.Join(" > ", shown);
    });

    [Fact]
    public async Task AddProcedure_AddOneMore_SavesTheProcedure_AndOpensAnother()
    {
        // Runs in the test's own process: a new procedure from the posting case's list is passed
        // by reference to the launched activity through the intent.
        var procedure = ObjectFactory.Instance.Get<IPostingCase>().Procedures.New();
        var intent = new Android.Content.Intent().SetModelType(typeof(AddNewProcedureViewModel)).SetFragmentType(typeof(AddNewProcedureFragment)).SetParametersByRef(procedure);
        var activity = Instrumentation.Current.Launch(typeof(UniversalFragmentHostActivity), intent);
        _activities.Add(activity);
        // Single is taken straight after Launch, so the test relies on the fragment already being
        // added at that point.
        var fragment = ((FragmentActivity)activity).SupportFragmentManager.Fragments.OfType<AddNewProcedureFragment>().Single();

        Descendants(fragment.View).OfType<EditText>().First().Text = "Meniscal repair";
        Descendants(fragment.View).OfType<Android.Widget.Button>().First(x => x.Text == "Add one more procedure").PerformClick();
        // A Present call recorded by the navigation is the sign that "Add one more procedure" has
        // opened the next procedure screen.
        await WaitFor(() => _navigation.Calls.Contains("Present"));

        // The procedure that was typed is saved, and its activity is finishing.
        Assert.True(procedure.IsSaved);
        Assert.True(activity.IsFinishing);
    }

    [Fact]
    public async Task Polls_AnAnswerAddedToASavedPoll_ShowsItsTextInThePollsDetails()
    {
        // Saving a new poll POSTs it and gets Id 7; the PUT answers with the same poll, where
        // replacing the closing "}]}" appends a third option, Splint only.
        _routes["POST /5/api/cases/42/polls"] = "{\"Id\":7,\"Question\":\"Cast or boot?\",\"Options\":[{\"Id\":1,\"Description\":\"Short cast\"},{\"Id\":2,\"Description\":\"Walking boot\"}]}";
        _routes["PUT /5/api/cases/42/polls/7"] = _routes["POST /5/api/cases/42/polls"].Replace("}]}", "},{\"Id\":3,\"Description\":\"Splint only\"}]}");
        // Patient info with Id 42 makes the poll saves go to case 42's routes.
        ObjectFactory.Instance.Get<IPostingCase>().PatientInfo.ReadDataFrom(new Nornetix.Core.Data.Cases.PostNewCase.CasePatientInfo { Id = 42 });
        var polls = ObjectFactory.Instance.Get<PostNewCaseViewModel>().Polls;
        var editor = polls.EditablePolls.Single();
        editor.Question.Set("Cast or boot?");
        editor.Options.ElementAt(0).Set("Short cast");
        editor.Options.ElementAt(1).Set("Walking boot");
        await editor.Save.Run();
        // The details entry is taken after the first save and kept; the assertion checks that this
        // same entry picks up the third option after the second save.
        var details = polls.DetailedPolls.Single();

        editor.AddOption("Splint only");
        await editor.Save.Run();

        Assert.Equal(new[] { "Short cast", "Walking boot", "Splint only" }, details.Options.Select(x => x.Description.Value));
    }

    [Fact]
    public void VotedPoll_AnOptionsEvidenceAndAnalytics_Open_ItsCountriesMapAskedAtTheWidthItIsLaidOutTo()
    {
        // The scenario's output is split at " / map ": shown[0] holds the texts, and shown[1] the
        // map view's width in dp.
        var (shown, maps) = MapsAskedWhen(nameof(OptionDetailsOpened));

        Assert.Equal("VOTE EVIDENCES: Allo / VOTE ANALYTICS: 4 Countries", shown[0]);
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/polls/9/options/2/experts"));
        // The map's width is the one its view was laid out to in the window, in dp.
        Assert.True(int.Parse(shown[1]) > 0);
        // The countries map is asked for exactly once, with that width, height 300 and zoom 0.4.
        Assert.Equal($"/mobile/maps/polls/9/options/2/countries?width={shown[1]}&height=300&zoom=0.4", Assert.Single(maps));
    }

    [Fact]
    public void VotedPoll_TheCountriesMap_OnADeviceWritingDecimalsWithAComma_IsAskedWithTheZoomWrittenWithADot()
    {
        var (shown, maps) = MapsAskedWhen(nameof(OptionDetailsOpenedInGerman));

        // With German formatting the zoom must still be written 0.4; 0,4 would fail this
        // comparison.
        Assert.Equal($"/mobile/maps/polls/9/options/2/countries?width={shown[1]}&height=300&zoom=0.4", Assert.Single(maps));
    }

    /// <summary>
    /// Runs the scenario on poll 9's option 2 (its countries and experts), and gives what it shows and the
    /// countries map addresses it asked.
    /// </summary>
    private (string[] Shown, System.Collections.Concurrent.ConcurrentQueue<string> Maps) MapsAskedWhen(string scenario)
    {
        // Option 2 has 4 countries and one expert.
        _routes["GET /5/api/polls/9/options/2/countries"] = "{\"Count\":4}";
        _routes["GET /5/api/polls/9/options/2/experts"] = "{\"Experts\":[{\"Id\":\"101\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\"}]}";
        var maps = new System.Collections.Concurrent.ConcurrentQueue<string>();
        var respond = _host.Respond;
        // Records the path and query of every map page the listener serves, then lets the earlier
        // responder answer; the queue is concurrent because the callback can run off the test's
        // thread.
        _host.Respond = (request, body) =>
        {
            if (request.Url.AbsolutePath.StartsWith("/mobile/maps/"))
                maps.Enqueue(request.Url.PathAndQuery);
            return respond(request, body);
        };

        return (Run(scenario).Split(" / map "), maps);
    }

    /// <summary>
    /// The option's details as above, on a device set to German, whose numbers take a decimal comma.
    /// </summary>
    internal static Task<string> OptionDetailsOpenedInGerman()
    {
        // Both the default for new threads and the current thread's culture are set, so code that
        // runs on pool threads also formats numbers in German.
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        return OptionDetailsOpened();
    }

    internal static async Task<string> OptionDetailsOpened()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowCase(new ObjectLink("g42", "C42"));
        var page = await Shown<CaseDetailsFragment>(x => x.ViewModel.Case != null && x.ViewModel.Load.State != AsyncOperationState.Running);
        page.View.FindViewById(Resource.Id.case_polls_button).PerformClick();
        // Poll 9 is already voted, so the Polls tab shows the voted page; the wait also requires
        // its view model to be loaded.
        var voted = await Shown<CasePollVotedFragment>(x => x.View != null && x.ViewModel.IsLoaded);
        var answers = voted.View.FindViewById<RecyclerView>(Resource.Id.answersList);
        // One answer row per option; the second row is option 2.
        await WaitFor(() => answers.ChildCount == 2);

        answers.GetChildAt(1).PerformClick();
        var details = await Shown<OptionDetailsEvidencesPopupFragment>(x => x.View != null);
        var evidences = Texts(details.View);
        // The analytics are on page 1 of the popup's pager; passing false moves there without
        // scrolling.
        Descendants(details.View).OfType<AndroidX.ViewPager2.Widget.ViewPager2>().Single().SetCurrentItem(1, false);
        // The pager lays out its page as it is looked at; the option's countries counted once fetched.
        await WaitFor(() => Texts(details.View).Contains("VOTE ANALYTICS") && Texts(details.View).Contains("4"));
        var analytics = Texts(details.View);
        // The countries view holds a WebControl, which in turn holds an Android WebView; the map
        // has been asked for once the WebView has a Url.
        var map = Descendants(Descendants(details.View).OfType<CountriesView>().Single()).OfType<WebControl>().Single();
        var web = Descendants(map).OfType<Android.Webkit.WebView>().Single();
        await WaitFor(() => web.Url != null);

        // The width is given in dp: pixels divided by density, so 1080 px at density 2.625 gives
        // 411.
        return $"{evidences.First()}: {evidences.Single(x => x == "Allo")} / {analytics.First(x => x.StartsWith("VOTE A"))}: {analytics.Single(x => x == "4")} {analytics.Single(x => x == "Countries")}" +
            $" / map {(int)(map.Width / map.Resources.DisplayMetrics.Density)}";
    }

    [Fact]
    public void CaseScreen_Tag_IsSentForTheCase_AndShownTagged()
    {
        var shown = Run(nameof(CaseTagged));

        // The case starts untagged because its user attributes say IsTagged false, and the tag PUT
        // is sent to the case's Guid.
        Assert.Equal("False > True", shown);
        Assert.Contains(_requests, x => x.StartsWith("PUT /5/api/taggedcontent/Case/g42"));
    }

    internal static async Task<string> CaseTagged()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowCase(new ObjectLink("g42", "C42"));
        var page = await Shown<CaseDetailsFragment>(x => x.ViewModel.Case != null && x.ViewModel.Load.State != AsyncOperationState.Running);
        var tag = page.View.FindViewById<CompoundButton>(Resource.Id.case_tagged);
        var before = tag.Checked;

        tag.PerformClick();
        // Its sync sent and answered.
        await WaitFor(() => page.ViewModel.IsTagged.Syncing, 100);
        await WaitFor(() => page.ViewModel.IsTagged.Value && tag.Checked && !page.ViewModel.IsTagged.Syncing);

        return $"{before} > {tag.Checked}";
    }

    [Fact]
    public void Article_ASecondNote_ShowsAsItsOwnNote()
    {
        // The article starts with no notes, and its comments link carries only a count.
        _routes["GET /api/articles/77"] = "{\"Id\":\"77\",\"Title\":\"Graft study\",\"Type\":1,\"CommentsLink\":{\"Meta\":{\"Count\":0}},\"ArticleNotes\":[]}";
        _routes["GET /5/api/content/Evidence/77/userattributes"] = "{}";
        // Counter for created notes, starting at 10, so the first create answers Id 11 and the
        // second 12.
        var notes = 10;
        // A note's GET takes its id from the path's last two characters: the path ending 11 gives
        // "Tunnel", any other (12) gives "Graft size".
        var respond = _host.Respond;
        // The member keeps notes; each note created takes its own Id, read back by it.
        _host.Respond = (request, body) => (request.HttpMethod, request.Url.AbsolutePath) switch
        {
            (_, "/5/api/membership") => (200, "{\"Permissions\":[\"Note\"]}"),
            ("POST", "/5/api/articlenote/create") => (200, $"{{\"Id\":\"{++notes}\"}}"),
            ("GET", var path) when path.StartsWith("/5/api/articlenote/1") => (200, $"{{\"PostNoteId\":{path[^2..]},\"PostId\":77,\"Text\":\"{(path.EndsWith("11") ? "Tunnel" : "Graft size")}\",\"IsNote\":true,\"ActionDate\":\"2026-12-14T00:00:00Z\"}}"),
            _ => respond(request, body),
        };

        var shown = Run(nameof(TwoNotesAdded));

        // Two separate notes in the order added, and the notes button counts 2.
        Assert.Equal("Notes (2): Tunnel | Graft size", shown);
    }

    internal static Task<string> TwoNotesAdded() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().Push<ArticleViewModel>(new ArticleViewModel.Params { Id = "77" });
        var article = await Shown<ArticleViewFragment>(x => x.View != null && x.ViewModel.Article != null);
        var notes = article.View.FindViewById<Android.Widget.Button>(Resource.Id.article_notes_button);
        notes.PerformClick();
        var text = article.View.FindViewById<EditText>(Resource.Id.article_note_text);
        var add = article.View.FindViewById<Android.Widget.Button>(Resource.Id.article_add_note);
        // Noted reads the list again on each call, so the waits see rows added after each tap.
        IEnumerable<string> Noted() => Descendants(article.View.FindViewById(Resource.Id.article_notes_list)).OfType<TextView>()
            .Where(x => x.Id == Resource.Id.NoteText).Select(x => x.Text);

        text.Text = "Tunnel";
        // Each add is awaited before the next text is typed, so the second note is not entered
        // while the first is still being created.
        add.PerformClick();
        await WaitFor(() => Noted().Count() == 1);
        text.Text = "Graft size";
        add.PerformClick();
        await WaitFor(() => Noted().Count() == 2);

        return $"{notes.Text}: {string.Join(" | ", Noted())}";
    });

    /// <summary>
    /// Polls up to tries times (1500 by default) for the first fragment of type T, nested ones
    /// included, in any launched FragmentActivity that passes ready, and returns it.
    /// </summary>
    private static async Task<T> Shown<T>(Func<T, bool> ready, int tries = 1500) where T : Fragment
    {
        T shown = null;
        await WaitFor(() => (shown = Instrumentation.Current.Activities.OfType<FragmentActivity>().SelectMany(x => All(x.SupportFragmentManager)).OfType<T>().FirstOrDefault(ready)) != null, tries);
        return shown;
    }

    /// <summary>
    /// Depth first: each fragment, then the whole tree under its ChildFragmentManager.
    /// </summary>
    private static IEnumerable<Fragment> All(FragmentManager manager) =>
        manager.Fragments.SelectMany(x => new[] { x }.Concat(All(x.ChildFragmentManager)));
}
