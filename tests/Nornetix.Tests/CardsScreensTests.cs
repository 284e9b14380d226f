using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.ProfileInfo;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.Core.Serialization;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Cards;
using Nornetix.UI.Droid.Features.Cards.CardDeck;
using Nornetix.UI.Droid.Features.Groups;
using Nornetix.UI.Droid.Features.LearningGoals;
using Nornetix.UI.Droid.Fragments.Common;
using Nornetix.UI.Droid.Features.StudyPlans;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// 001's cards and study plan screens on the Android stand-in, hosted as ScreenJobsHost hosts
/// them.
/// </summary>
[Collection("App")]
public class CardsScreensTests : ScreenJobsHost
{
    public CardsScreensTests(AppHost host) : base(host)
    {
    }

    [Fact]
    public void CreateCardDeck_TheScreensButtonAndNameField_ShowTheirTexts()
    {
        var parent = new FrameLayout(Android.App.Application.Context);

        var screen = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.screen_cards_create_deck, null);
        var name = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_create_cards_deck_input_field, parent, false);

        Assert.Equal("Create deck", screen.FindViewById<Button>(Resource.Id.proceedButton).Text);
        Assert.Equal("Deck name", name.FindViewById<EditText>(Resource.Id.editText).Hint);
    }

    [Fact]
    public void CardDeck_AnsweringEachCardThenComplete_ShowsTheTakesResults()
    {
        // Deck 1 holds cards 101 and 102; starting it makes take 7.
        _routes["POST /5/api/cardsets/1/start"] = "{\"Id\":\"7\",\"Title\":\"Take\"}";
        _routes["GET /5/api/cardsets/1"] = "{\"Id\":1,\"Code\":\"KNEE1\",\"Title\":\"Knee basics\",\"CardsCount\":2,\"Cards\":[101,102]}";
        _routes["GET /5/api/flashcards/101"] = "{\"Id\":101,\"Question\":\"Graft?\",\"ContentUrl\":\"http://127.0.0.1/cards/101\"}";
        _routes["GET /5/api/flashcards/102"] = "{\"Id\":102,\"Question\":\"Brace?\",\"ContentUrl\":\"http://127.0.0.1/cards/102\"}";
        _routes["GET /5/api/content/FlashCard/101/userattributes"] = "{}";
        _routes["GET /5/api/content/FlashCard/102/userattributes"] = "{}";
        _routes["GET /5/api/cardsettake/7"] = "{\"Id\":7,\"CardSet\":{\"Id\":\"1\",\"Title\":\"Knee basics\"},\"Records\":[" +
            "{\"CardId\":101,\"Question\":\"Graft?\",\"Mastery\":60,\"Breadcrumb\":[{\"Title\":\"Knee\"}]}," +
            "{\"CardId\":102,\"Question\":\"Brace?\",\"Mastery\":100,\"Breadcrumb\":[{\"Title\":\"Knee\"}]}]}";
        _requests.Clear();

        // The card's attributes and mastery services build the site's URLs from the app's host
        // setting, so the screen runs in a process started with it.
        var shown = ChildProcess.Run(typeof(CardsScreensTests), nameof(CardDeckTake), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        Assert.Equal("Knee basics: 1 / 2, 2 / 2, complete / page 2 / CardDeckTakeResultsFragment Knee basics: 1 Knee Graft? 60% | 2 Knee Brace? 100%", shown);
        var saved = _requests.Where(x => x.StartsWith("POST /5/api/selfprogress/Card")).Select(x => JObject.Parse(x.Split(" ", 3)[2])).OrderBy(x => (string)x["id"]).ToArray();
        Assert.Equal(new[] { ("101", 60, 1), ("102", 100, 1) }, saved.Select(x => ((string)x["id"], (int)x["progress"], (int)x["FlashCardSetId"])));
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/cardsettake/7/complete?"));
        Assert.StartsWith("GET /5/api/cardsettake/7?", _requests.Last());
    }

    /// <summary>
    /// The deck opened as the deck master opens it: its pages' positions, the page shown after a
    /// response on each card, then the results screen the completion page's Complete opens.
    /// </summary>
    internal static async Task<string> CardDeckTake()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().Push<CardDeckViewModel>(CardDeckViewModel.Params.Deck(new ObjectLink("1", "Knee")));
        var deck = ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.OfType<CardDeckFragment>().Single();
        // The load ends on the pool: the pages are read once it is over, the pages it made there.
        await WaitFor(() => deck.ViewModel.Slides != null && deck.ViewModel.Load.State != Nornetix.Core.Presentation.Common.AsyncOperationState.Running);
        // The pager builds the pages near the first: the two cards.
        var cards = deck.ChildFragmentManager.Fragments.OfType<CardPageFragment>().ToList();
        await WaitFor(() => cards.All(x => ((IViewModelProvider<Nornetix.Core.Presentation.Cards.Slider.CardPageViewModel>)x).GetModelInstance().Flashcard.Card != null));
        var pages = cards.Select(x => x.View.FindViewById<TextView>(Resource.Id.pager).Text).ToList();

        // A card is answered with its 60% and 100% responses.
        cards[0].View.FindViewById<Button>(Resource.Id.mastery60).PerformClick();
        cards[1].View.FindViewById<Button>(Resource.Id.mastery100).PerformClick();
        var pager = Descendants(deck.View).OfType<AndroidX.ViewPager.Widget.ViewPager>().Single();
        var after = pager.CurrentItem;
        var complete = deck.ChildFragmentManager.Fragments.OfType<CompletePageFragment>().Single();
        pages.Add(complete.Page.Completable ? "complete" : "none");

        complete.View.FindViewById<Button>(Resource.Id.complete).PerformClick();
        CardDeckTakeResultsFragment results = null;
        // The results open on the pool, where the completion's answer comes.
        await WaitFor(() => (results = (Instrumentation.Current.Activities.LastOrDefault() as FragmentActivity)?.SupportFragmentManager.Fragments.OfType<CardDeckTakeResultsFragment>().SingleOrDefault())?.View is { } view
            && Descendants(view).OfType<AndroidX.RecyclerView.Widget.RecyclerView>().Any());
        var list = Descendants(results.View).OfType<AndroidX.RecyclerView.Widget.RecyclerView>().Single();
        await WaitFor(() => list.ChildCount == 2);
        // A row's texts, less its Review button.
        var rows = Enumerable.Range(0, list.ChildCount).Select(i => string.Join(" ", Texts(list.GetChildAt(i)).SkipLast(1)));

        return $"{deck.ViewModel.Title}: {string.Join(", ", pages)} / page {after} / {results.GetType().Name} {results.ViewModel.Title}: {string.Join(" | ", rows)}";
    }

    [Fact]
    public async Task EnterDeckCode_StartFindsTheDeckByItsCode_AndOpensIt()
    {
        _routes["GET /5/api/cardsets"] = "{\"Id\":\"1\",\"Title\":\"Knee basics\"}";
        var activity = Open(typeof(UniversalFragmentHostActivity), typeof(EnterDeckCodeViewModel), null, typeof(EnterDeckCodeFragment));
        var fragment = ((FragmentActivity)activity).SupportFragmentManager.Fragments.OfType<EnterDeckCodeFragment>().Single();
        var code = fragment.View.FindViewById<EditText>(Resource.Id.deckCode);
        var start = fragment.View.FindViewById<Button>(Resource.Id.start);
        var enabledBefore = start.Enabled;

        code.Text = "KNEE1";
        start.PerformClick();
        await WaitFor(() => _navigation.Calls.Count > 0);

        Assert.False(enabledBefore);
        Assert.Equal(new[] { "Put" }, _navigation.Calls);
        Assert.Equal(new[] { "GET /5/api/cardsets?code=KNEE1" }, _requests);
    }

    [Fact]
    public async Task StudyPlan_ShowsThePlansDays_AndATappedDayOpensIt()
    {
        var start = DateTime.Today.AddDays(-1);
        _routes["GET /5/api/userstudyplans/4"] = "{\"Id\":\"4\",\"Title\":\"Knee plan\",\"StartDate\":\"" + start.ToString("yyyy-MM-dd") + "\"," +
            "\"Plan\":{\"Days\":[{\"PrimarySpecialtyId\":\"9\"},{\"PrimarySpecialtyId\":\"9\"},{\"PrimarySpecialtyId\":\"3\"}]," +
            "\"Specialties\":[{\"Id\":\"9\",\"Title\":\"Knee\"},{\"Id\":\"3\",\"Title\":\"Hip\"}]}}";
        _routes["GET /5/api/userstudyplans/4/progress"] = "{\"DailyCompletion\":{\"1\":100,\"2\":40}}";
        var activity = Open(typeof(UniversalFragmentHostActivity), typeof(StudyPlanViewModel),
            StudyPlanViewModel.Parameters(new ObjectLink("4", null), DisplayMode.List, 0, true), typeof(StudyPlanFragment));
        var fragment = ((FragmentActivity)activity).SupportFragmentManager.Fragments.OfType<StudyPlanFragment>().Single();
        var days = fragment.View.FindViewById<LinearLayout>(Resource.Id.days);

        await WaitFor(() => fragment.ViewModel.IsLoaded && fragment.ViewModel.Load.State != Nornetix.Core.Presentation.Common.AsyncOperationState.Running
            && days.ChildCount == 3 && Texts(days).Contains("100%") && Texts(days).Contains("40%"));

        var rows = Enumerable.Range(0, days.ChildCount).Select(i => Texts(days.GetChildAt(i))).ToList();
        Assert.Equal("Knee plan", fragment.NavigationItem.Title);
        Assert.Equal(new[] { "Day 1", start.ToShortDateString(), "Knee", "100%" }, rows[0]);
        Assert.Equal(new[] { "Day 3", start.AddDays(2).ToShortDateString(), "Hip", "" }, rows[2]);
        Assert.Equal("GET /5/api/userstudyplans/4?passGroupId=0&isCustomStudyPlan=True", _requests.First());

        days.GetChildAt(1).PerformClick();

        Assert.Equal(new[] { "Push" }, _navigation.Calls);
    }

    [Fact]
    public void CardsFilter_ResetPutsEachFilterBackToItsStart_AndTheCountFollows()
    {
        _routes["GET /5/api/flashcards/lookup/options"] = "{\"Filters\":[{\"Name\":\"complexity\",\"DisplayName\":\"Complexity\",\"Type\":1," +
            "\"Selection\":{\"Type\":2,\"All\":{\"Title\":\"Any\",\"Type\":2},\"Defaults\":[],\"Options\":[{\"Name\":\"1\",\"Title\":\"Basic\",\"Accessible\":true}]}}]}";
        _routes["POST /5/api/flashcards/lookup/counting"] = "{\"MatchAllCount\":4}";

        var shown = RunInChild(nameof(CardsFilterReset));

        Assert.EndsWith("[\"1\"] / []", shown);
        Assert.EndsWith("{\"Filters\":{\"complexity\":[]}}", _requests.Last(x => x.StartsWith("POST /5/api/flashcards/lookup/counting")));
    }

    /// <summary>
    /// The deck filter as the cards menu opens it: an option chosen, then Reset tapped.
    /// </summary>
    internal static async Task<string> CardsFilterReset()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().Push<CardsFilterViewModel>();
        CardsFilterFragment fragment = null;
        await WaitFor(() => (fragment = Shown<CardsFilterFragment>())?.View != null && fragment.ViewModel.Filterings.Count == 1
            && fragment.ViewModel.Total.State == Nornetix.Core.Presentation.Common.DynamicValueState.Ready);
        // Each count the filters' changes bring (after a 0.3 s throttle) ends ready.
        var counted = 0;
        fragment.ViewModel.PropertyChanged += (sender, args) =>
        {
            if (args.PropertyName == nameof(CardsFilterViewModel.Total) && fragment.ViewModel.Total.State == Nornetix.Core.Presentation.Common.DynamicValueState.Ready)
                counted++;
        };
        var complexity = fragment.ViewModel.Filterings.Single();
        complexity.SetValue(new object[] { "1" });
        var chosen = Newtonsoft.Json.JsonConvert.SerializeObject(complexity.GetValue());
        await WaitFor(() => counted == 1);

        fragment.View.FindViewById<Button>(Resource.Id.reset).PerformClick();
        await WaitFor(() => counted == 2);

        return $"{chosen} / {Newtonsoft.Json.JsonConvert.SerializeObject(complexity.GetValue())}";
    }

    [Fact]
    public async Task CreateCardDeck_SendsTheNameGiven_AndOpensTheDeckAnswered()
    {
        _routes["POST /5/api/cardsets"] = "{\"Id\":\"4\",\"Title\":\"Ann's knee review\"}";
        var activity = Open(typeof(UniversalFragmentHostActivity), typeof(CreateCardDeckViewModel),
            new CreateCardDeckViewModel.Params { AvailableCardsCount = 4, CardsLookup = new Nornetix.Core.Data.Cards.Lookup.FlashCardLookup() }, typeof(CreateCardDeckFragment));
        var fragment = ((FragmentActivity)activity).SupportFragmentManager.Fragments.OfType<CreateCardDeckFragment>().Single();

        Descendants(fragment.View).OfType<EditText>().Single(x => x.Hint == "Deck name").Text = "Ann's knee review";
        fragment.View.FindViewById<Button>(Resource.Id.proceedButton).PerformClick();
        await WaitFor(() => _navigation.Calls.Count > 0);

        Assert.Equal(new[] { "Put" }, _navigation.Calls);
        Assert.Contains("\"Title\":\"Ann's knee review\"", Assert.Single(_requests, x => x.StartsWith("POST /5/api/cardsets")));
    }

    [Fact]
    public void GroupHome_StudyPlanResource_OpensThePlansHome()
    {
        _routes["GET /5/api/groups/42/resources"] = "{\"Categories\":[{\"Id\":\"Functions\",\"Name\":\"My Program\"}]," +
            "\"Items\":[{\"Id\":\"StudyPlanCore\",\"CategoryId\":\"Functions\",\"Name\":\"Study Plan\",\"Data\":{\"Id\":\"4\"}}]}";
        _routes["GET /5/api/userstudyplans/4/info"] = "{\"Id\":\"4\",\"Title\":\"Knee plan\",\"StartDate\":\"2026-12-08\",\"Duration\":14}";
        _routes["GET /5/api/userstudyplans/4/progress"] = "{\"Completion\":38,\"Total\":100}";

        var shown = RunInChild(nameof(GroupStudyPlan));

        Assert.Equal("StudyPlanHomeFragment Curriculum", shown);
    }

    /// <summary>
    /// The group's home as the group listing opens it, then its Study Plan row tapped.
    /// </summary>
    internal static async Task<string> GroupStudyPlan()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowGroupHome(new ObjectLink("42", "Residents"));
        var home = Shown<GroupHomeFragment>();
        await WaitFor(() => home.ViewModel.IsLoaded && Texts(home.View).Contains("Study Plan"));

        ((View)Descendants(home.View).OfType<TextView>().Single(x => x.Text == "Study Plan").Parent).PerformClick();
        await WaitFor(() => Shown<StudyPlanHomeFragment>() != null);

        var plan = Shown<StudyPlanHomeFragment>();
        return $"{plan?.GetType().Name} {plan?.ViewModel.Title}";
    }

    [Fact]
    public void StudyPlanDay_ShowsItsConferenceSessions_AndTheirModeratorsOpenTheAuthorsList()
    {
        _routes["GET /5/api/userstudyplans/4/info"] = "{\"Id\":\"4\",\"Title\":\"Knee plan\",\"StartDate\":\"2026-12-08\",\"Duration\":1}";
        _routes["GET /5/api/userstudyplans/4/days/1"] = "{\"Id\":1,\"PrimarySpecialty\":{\"Id\":\"9\",\"Title\":\"Knee\"},\"Progress\":{\"Completion\":40}," +
            "\"StudyPlanDayEventSessions\":[{\"EventId\":1,\"EventSessionId\":11,\"CoreTypeId\":1,\"Name\":\"Knee rounds\",\"StartTime\":\"07:00:00\",\"EndTime\":\"09:00:00\",\"Location\":\"4B\"," +
            "\"Moderators\":[{\"Id\":\"101\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\"},{\"Id\":\"102\",\"FirstName\":\"Cy\",\"LastName\":\"Do\"}]," +
            "\"Timeslots\":[{\"Id\":\"1\",\"StartTime\":\"07:00:00\",\"EndTime\":\"08:00:00\",\"Label\":\"Graft choice\",\"Speakers\":[{\"Id\":\"101\",\"Title\":\"Bo Ek\"}],\"Attachments\":{}}]}]}";

        var shown = RunInChild(nameof(ConferenceDay));

        Assert.Equal("Knee rounds | 7.00am - 9.00am | 4B | Bo Ek | +1 | Conference Schedule | Graft choice | Bo Ek | 7.00am | 8.00am / AuthorsListFragment: Bo Ek, Cy Do", shown);
    }

    /// <summary>
    /// The plan's first day as the plan's list opens it, its conference rows, then its chairs row
    /// tapped.
    /// On the device's main thread: off it, the days pager could make the day's page on the
    /// plan's loading thread while the screen opened on the test's.
    /// </summary>
    internal static Task<string> ConferenceDay() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowStudyPlanDay(new ObjectLink("4", "Knee plan"), 0, 0, false, null);
        StudyPlanDayViewFragment day = null;
        // Its view model is read once the page is resumed (made on the app's thread, where a read
        // before could make a second one, which loads unseen), then loaded and its load ended: the
        // day's adapters are set before the list is looked at, which lays out its rows.
        await WaitFor(() => (day = Shown<StudyPlanDayViewFragment>()) is { IsResumed: true } && day.ViewModel.IsLoaded && day.ViewModel.Load.State == Nornetix.Core.Presentation.Common.AsyncOperationState.Waiting);
        var list = Descendants(day.View).OfType<AndroidX.RecyclerView.Widget.RecyclerView>().Single();
        await WaitFor(() => list.ChildCount == 4);
        var rows = Enumerable.Range(0, list.ChildCount).Select(i => string.Join(" | ", Texts(list.GetChildAt(i)).Where(x => !string.IsNullOrEmpty(x)))).ToList();

        list.GetChildAt(rows.IndexOf("Bo Ek | +1")).PerformClick();
        await WaitFor(() => Shown<AuthorsListFragment>()?.View != null && Texts(Shown<AuthorsListFragment>().View).Contains("Cy Do"));

        var authors = Shown<AuthorsListFragment>();
        return $"{string.Join(" | ", rows)} / {authors?.GetType().Name}: {string.Join(", ", Texts(authors.View).Where(x => !string.IsNullOrEmpty(x)))}";
    });

    [Fact]
    public void AuthorsList_AfterAFullGarbageCollection_ARowStillOpensTheTappedUsersProfile()
    {
        var authors = OpenAuthorsList();

        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        authors.ShowUser.Execute(authors.Users[1]);

        var (method, args) = Assert.Single(_navigation.Received);
        Assert.Equal(("Push", typeof(ProfileInfoViewModel), "102", "Cy Do"),
            (method.Name, method.GetGenericArguments().Single(), ((ObjectLink)args[0]).Id, ((ObjectLink)args[0]).Title));
    }

    /// <summary>
    /// The chairs' list as the app's navigation builds it (the composition root's model, then its
    /// parameters), in a frame of its own, so nothing of this test holds what the model made.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static AuthorsListViewModel OpenAuthorsList() =>
        (AuthorsListViewModel)ViewModelFactory.Instance.Create(typeof(AuthorsListViewModel), new AuthorsListViewModel.Params
        {
            ParentLink = new ObjectLink("11", "Knee rounds"),
            Users = new List<Nornetix.Core.Data.UserBrief>
            {
                new Nornetix.Core.Data.UserBrief { Id = "101", FirstName = "Bo", LastName = "Ek" },
                new Nornetix.Core.Data.UserBrief { Id = "102", FirstName = "Cy", LastName = "Do" },
            },
        });

    [Fact]
    public void LearningGoals_ShowTheFocusDates_AndAChangedStartDateIsSentAndShownWhenThePageComesBack()
    {
        _routes["GET /5/api/learninggoals/contentsettings"] = "{\"Steps\":[1],\"CurrentFocus\":{\"Type\":1,\"Id\":4,\"Title\":\"Knee plan\"," +
            "\"StartDate\":\"2026-12-08T00:00:00\",\"EndDate\":\"2026-12-21T00:00:00\"},\"StudyPlans\":{}}";

        var shown = RunInChild(nameof(LearningGoalsStartDate));

        Assert.Equal("12/08/2026 - 12/21/2026 / 12/15/2026 / 12/15/2026 - 12/28/2026", shown);
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/learninggoals/changestartdate") && x.EndsWith("newStartDate=12%2F15%2F2026+00%3A00%3A00"));
    }

    /// <summary>
    /// Learning Goals as the account menu opens it, its plan's dates, then the start date changed
    /// through its picker and saved: the date shown before saving, and the page's dates once the
    /// change screen has ended.
    /// </summary>
    internal static async Task<string> LearningGoalsStartDate()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().Push<Nornetix.Core.Presentation.LearningGoals.LearningGoalsViewModel>();
        LearningGoalsFragment focus = null;
        await WaitFor(() => (focus = Shown<LearningGoalsFragment>())?.View != null && Texts(focus.View).Contains("Knee plan"));
        string Dates() => Texts(focus.View).FirstOrDefault(x => x?.Contains(" - ") == true);
        var before = Dates();

        Descendants(focus.View).OfType<Button>().Single(x => x.Text == "Change start date").PerformClick();
        ChangeStudyPlanStartDateFragment change = null;
        await WaitFor(() => (change = Shown<ChangeStudyPlanStartDateFragment>())?.View != null);
        Descendants(change.View).OfType<TextView>().Single(x => x.Text == "12/08/2026").PerformClick();
        var picker = WindowManagerGlobal.Instance.Windows.OfType<DatePickerDialog>().Last();
        picker.UpdateDate(2026, 11, 15);
        picker.OnClick(picker, -1);
        var chosen = Descendants(change.View).OfType<TextView>().Last(x => x.Text?.Contains('/') == true).Text;
        change.View.FindViewById<Button>(Resource.Id.save).PerformClick();
        // Saving ends the screen once the change is sent.
        await WaitFor(() => change.Activity?.IsFinishing != false);
        // The change screen ends, as the device ends a finished activity, and the page comes back.
        var instrumentation = Instrumentation.Current;
        instrumentation.CallActivityOnPause(change.Activity);
        instrumentation.CallActivityOnStop(change.Activity);
        instrumentation.CallActivityOnDestroy(change.Activity);
        instrumentation.CallActivityOnRestart(focus.Activity);
        instrumentation.CallActivityOnStart(focus.Activity);
        instrumentation.CallActivityOnResume(focus.Activity);

        return $"{before} / {chosen} / {Dates()}";
    }

    [Fact]
    public void LearningGoalsRigor_ShowsEachComplexityLevelsText()
    {
        _routes["GET /5/api/learninggoals/contentsettings"] = "{\"Steps\":[2],\"LearningScope\":{\"ComplexitySettings\":{\"Question\":[0]},\"ImportanceSettings\":{\"Question\":[0]}," +
            "\"IncludeProgressSettings\":{\"Question\":true},\"DataItems\":{\"Question\":{\"Count\":10,\"CountNotTaken\":6,\"Time\":600}},\"Total\":{\"Count\":10,\"CountNotTaken\":6,\"Time\":600},\"TotalDays\":14,\"HoursPerDay\":2}," +
            "\"CurrentFocus\":{\"Type\":1,\"Id\":4,\"Title\":\"Knee plan\",\"StartDate\":\"2026-12-08T00:00:00\",\"EndDate\":\"2026-12-21T00:00:00\"},\"StudyPlans\":{}}";

        var shown = RunInChild(nameof(LearningGoalsRigor));

        Assert.Equal("PGY1 & PGY2, PGY3, PGY4, PGY5, Fellow,", shown);
    }

    /// <summary>
    /// Learning Goals opened on its rigor step: the complexity check boxes of its questions' row.
    /// </summary>
    internal static async Task<string> LearningGoalsRigor()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().Push<Nornetix.Core.Presentation.LearningGoals.LearningGoalsViewModel>();
        LinearLayout levels = null;
        await WaitFor(() => (levels = Shown<LearningGoalsFragment>()?.View is { } view ? Descendants(view).OfType<LinearLayout>().FirstOrDefault(x => x.Id == Resource.Id.learning_goals_rigor_complexity) : null) is { ChildCount: > 0 });

        return string.Join(", ", Enumerable.Range(0, levels.ChildCount).Select(i => ((CheckBox)levels.GetChildAt(i)).Text));
    }

    private string RunInChild(string scenario) =>
        // The screens' services build the site's URLs from the app's host setting, so they run in
        // a process started with it.
        ChildProcess.Run(typeof(CardsScreensTests), scenario, network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

    // A screen's fragment, or a page within one (a plan's day, a learning goals step).
    private static T Shown<T>() where T : Fragment =>
        Instrumentation.Current.Activities.OfType<FragmentActivity>()
            .SelectMany(x => x.SupportFragmentManager.Fragments)
            .SelectMany(Within)
            .OfType<T>()
            .LastOrDefault();

    private static IEnumerable<Fragment> Within(Fragment fragment) =>
        fragment.ChildFragmentManager.Fragments.SelectMany(Within).Prepend(fragment);

    /// <summary>
    /// Starts the activity as the app's navigation does: the intent names the view model and
    /// carries its serialized parameters.
    /// </summary>
    private Activity Open(Type activityType, Type modelType, object parameters, Type fragmentType)
    {
        var intent = new Intent().SetModelType(modelType).SetFragmentType(fragmentType);
        if (parameters != null)
            intent.SetParameters(Serializer.Current.Serialize(parameters));
        var activity = Instrumentation.Current.Launch(activityType, intent);
        _activities.Add(activity);
        return activity;
    }
}
