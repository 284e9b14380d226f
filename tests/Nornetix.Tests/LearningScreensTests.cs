/*
 * Drives the learning screens end to end against the host's local listener. The constructor signs
 * out and installs a responder that keeps each request body by path. The responder answers the
 * fixed sign-in and site routes, plus whatever a test has put in the route table. The constructor
 * then swaps the app's object factory for one built with do-nothing platform services and the
 * host's own storage, API and auth services. Each test signs in, adds routes, builds a screen,
 * drives it, and checks the screen's state against the requests the host saw or the bodies it
 * kept. Dispose restores the saved factory and signs out.
 */
using System.Globalization;
using Newtonsoft.Json.Linq;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.QBank.Lookup;
using Nornetix.Core.BusinessLogic.QBank.TestConstruction;
using Nornetix.Core.BusinessLogic.RemoteNotification;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.StudyPlans;
using Nornetix.Core.Http;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.Infrastructure.ApplicationInfo;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Cards.Slider;
using Nornetix.Core.Presentation.QBank.TestConstruction;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.CrossCutting;
using Nornetix.Inject;
using SimpleInjector;
using Xunit;

namespace Nornetix.Tests;

/// <summary>
/// 008's learning screens signed in to site 5: building and scoring a personal test, paging a card
/// deck, and a study plan day's progress. The screens come from the app's composition root (011)
/// with the platform services as do-nothing proxies and the API client talking to AppHost's
/// listener.
/// </summary>
[Collection("App")]
public class LearningScreensTests : IDisposable
{
    private readonly AppHost _host;
    private readonly IObjectFactory _saved;
    /// <summary>
    /// Extra responses keyed by absolute request path, added by a test after signing in; a value's
    /// {origin} placeholder is replaced with the listener's scheme, host and port so links inside
    /// the JSON lead back to it.
    /// </summary>
    private readonly Dictionary<string, string> _routes = new Dictionary<string, string>();
    /// <summary>
    /// Last body received per path, written under a lock; a later request to the same path
    /// overwrites the earlier body.
    /// </summary>
    private readonly Dictionary<string, string> _bodies = new Dictionary<string, string>();
    /// <summary>
    /// Records navigation calls by name, so a test can check the last navigation a screen made,
    /// such as Back or Push.
    /// </summary>
    private readonly PresentationFoundationTests.Recorder<INavigationService> _navigation = PresentationFoundationTests.Recorder<INavigationService>.Create();

    public LearningScreensTests(AppHost host)
    {
        _host = host;
        // Signing out and clearing Seen first keeps sessions and requests left by an earlier test
        // in the shared collection out of this one.
        App.Session.Logout().Wait();
        _host.Seen.Clear();
        _host.Respond = (request, body) =>
        {
            var path = request.Url.AbsolutePath;
            lock (_bodies) _bodies[path] = body;
            // Fixed routes match first and the route table second; any other path gets 404, so a
            // screen calling an endpoint the test did not set up fails.
            return path switch
            {
                "/token" => (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}"),
                "/2/api/users/u7" => (200, "{\"Id\":\"u7\",\"FirstName\":\"Ann\",\"LastName\":\"Lee\"}"),
                "/5/api/specification" => (200, "{\"Specialties\":[]}"),
                "/5/api/membership" => (200, "{\"Permissions\":[]}"),
                _ when _routes.TryGetValue(path, out var json) => (200, json.Replace("{origin}", request.Url.GetLeftPart(UriPartial.Authority))),
                _ => (404, ""),
            };
        };
        // The invariant culture keeps formatted option strings the same on every machine.
        Localizer.LocaleResolver = new LocaleResolver(CultureInfo.InvariantCulture);
        // Kept so Dispose can put the app's factory back.
        _saved = ObjectFactory.Instance;
        var screens = SimpleInjectorObjectFactoryBuilder.BuildFactory(container =>
        {
            // Overriding is allowed so these registrations replace the composition root's own.
            container.Options.AllowOverridingRegistrations = true;
            // A handler factory that makes no handler: a client still aimed at the app's own server
            // fails before sending; the API and sign-in are AppHost's, aimed at its listener.
            foreach (var type in new[] { typeof(IAlertPresenter), typeof(IToasts), typeof(IRemoteDocuments), typeof(IHttpMessageHandlerFactory), typeof(IDevice) })
                container.RegisterInstance(type, CompositionRootTests.Nothing.For(type));
            container.RegisterInstance((INavigationService)(object)_navigation);
            // The host's storage, repository, API client and auth service are shared, so screens
            // send requests to the listener with the token the host's sign-in stored.
            container.RegisterInstance(_host.Get<ISecureStorage>());
            container.RegisterInstance(_host.Get<IRepository>());
            container.RegisterInstance(_host.Get<IApiService>());
            container.RegisterInstance(_host.Get<IAuthService>());
            container.Register<IAppInfoService, DefaultAppInfoService>(Lifestyle.Singleton);
        });
        // Both factories must point at the new container: services resolve through ObjectFactory,
        // screens through ViewModelFactory.
        ObjectFactory.Instance = screens;
        ViewModelFactory.Init(screens);
    }

    public void Dispose()
    {
        // Restored in the same pair as the constructor set them.
        ObjectFactory.Instance = _saved;
        ViewModelFactory.Init(_saved);
        App.Session.Logout().Wait();
        // Logout drops the site's PassPeak service; Renew without tokens restores none.
        App.Session.Renew();
    }

    [Fact]
    public async Task PersonalPractice_IsBuiltFromTheChosenOptions_AndScoredFromTheAnswersOnSubmit()
    {
        await SignInToSite();
        _routes["/5/api/questions/lookup/bundle"] =
            "[{\"QuestionReference\":\"q1\",\"Answer\":1,\"QuestionNotes\":[]},{\"QuestionReference\":\"q2\",\"Answer\":2,\"QuestionNotes\":[]},{\"QuestionReference\":\"q3\",\"Answer\":3,\"QuestionNotes\":[]}]";
        var filter = new QuestionsFilter();
        filter.Values["Specialties"] = new[] { "1" };
        var properties = ViewModelFactory.Instance.Create<CreatePersonalTestViewModel>(CreatePersonalTestViewModel.Parameters(filter, 40));

        properties.Mode.Value = TestMode.PracticeMode;
        properties.TestName.Value = "Cardio";
        // As the assertions below show, length option 0 gives 5 questions and time option 3 gives
        // 30 seconds.
        properties.TestLengthIndex = 0;
        properties.TimePerQuestionIndex = 3;
        // Asks for 5 questions, but the bundle route serves only 3, which is why the time allowed
        // is 3 times 30.
        var test = await properties.CreateTest();
        await test.Start();

        var config = App.Session.TestCreationConfig;
        Assert.Equal((5, 30, TestMode.PracticeMode), (config.TestLength, config.TimePerQuestion.Value, config.Mode));
        var bundle = JObject.Parse(_bodies["/5/api/questions/lookup/bundle"]);
        Assert.Equal(5, (int)bundle["Size"]);
        Assert.Equal("1", (string)bundle["QuestionsLookup"]["Filters"]["Specialties"][0]);
        // The time limit is per question: 30 seconds for each of the 3 questions served.
        Assert.Equal(90, test.Test.TimeAllowed);
        Assert.Same(test, App.Session.ActiveTest);

        var run = ViewModelFactory.Instance.Create<TestRunViewModel>(TestRunViewModel.GetActiveTestKey());
        await run.Load.Run(throwOnError: true);
        var questions = run.Test.Questions;
        // Correct answers are 1, 2 and 3; q1 gets 1 (correct), q2 gets 3 then 1 (still wrong), and
        // q3 stays untouched.
        foreach (var (index, answer) in new[] { (0, 1), (1, 3), (1, 1) })
        {
            questions[index].Answer = answer;
            await run.Test.MakeAnswer(questions[index]);
        }
        await run.Submit();

        var summary = run.Test.Test.Summary;
        // A changed answer counts once; the untouched question is unanswered.
        Assert.Equal((1, 1, 1, 3), (summary.Correct, summary.Incorrect, summary.Unanswered, summary.Total));
        // One correct out of three total gives 33, so the fraction is cut, not rounded up.
        Assert.Equal(33, summary.PercentCorrect);
        Assert.True(run.Test.IsCompleted);
        // Page 3 lies past the three question pages, indexed 0 to 2.
        Assert.Equal(3, run.ResolveCurrentPage());
        Assert.Null(App.Session.ActiveTest);
    }

    [Fact]
    public async Task TestProperties_SurviveReopening_NoLimitSendsNoTime_AndResetRestoresDefaults()
    {
        await SignInToSite();
        _routes["/5/api/testdefinitions/personal"] = "{\"TestCode\":\"T-9\"}";
        var parameters = CreatePersonalTestViewModel.Parameters(new QuestionsFilter(), 40);
        var first = ViewModelFactory.Instance.Create<CreatePersonalTestViewModel>(parameters);
        // The reopened screen shows 10, so setting the index to -1 leaves the length chosen by
        // index 1 in place.
        first.TestLengthIndex = 1;
        first.TestLengthIndex = -1;
        // Index 0 is the no-limit option, stored as a null time per question after index 3 had set
        // a value.
        first.TimePerQuestionIndex = 3;
        first.TimePerQuestionIndex = 0;
        first.Mode.Value = TestMode.LearningMode;
        // Values already written to the session's creation config outlive this screen; the second
        // screen reads them back.
        first.StopListening();

        var reopened = ViewModelFactory.Instance.Create<CreatePersonalTestViewModel>(parameters);

        Assert.Equal("10", reopened.TestLength.Value);
        Assert.Null(App.Session.TestCreationConfig.TimePerQuestion);
        Assert.Equal(0, reopened.TimePerQuestionIndex);
        Assert.Equal(reopened.TimePerQuestionOptions[0], reopened.TimePerQuestionFormatted);
        Assert.Equal(TestMode.LearningMode, reopened.Mode.Value);

        var test = await reopened.CreateTest();

        Assert.Equal("T-9", test.TestCode);
        var construction = JObject.Parse(_bodies["/5/api/testdefinitions/personal"]);
        // A missing TimePerQuestion key counts the same as an explicit null.
        Assert.Equal(JTokenType.Null, construction["TimePerQuestion"]?.Type ?? JTokenType.Null);
        Assert.Equal((int)Nornetix.Core.Data.QBank.TestExecutionMode.Learning, (int)construction["ExecutionMode"]);
        Assert.Equal(10, (int)construction["QuestionsBundle"]["Size"]);

        // Reset puts the config back to its defaults and then navigates back, as the last two
        // checks show.
        reopened.Reset.Execute(null);

        Assert.Equal((0, (int?)null, TestMode.PracticeMode, (string)null),
            (App.Session.TestCreationConfig.TestLength, App.Session.TestCreationConfig.TimePerQuestion, App.Session.TestCreationConfig.Mode, App.Session.TestCreationConfig.TestName));
        Assert.Equal("Back", _navigation.Calls.Last());
    }

    [Fact]
    public async Task CardDeck_OpensAtTheAskedCard_TossMovesOn_UndoStays_AndPastTheLastCardIsTheCompletionPage()
    {
        await SignInToSite();
        _routes["/5/api/cardsets/12/start"] = "{\"Id\":\"take-1\",\"Title\":\"Take\"}";
        _routes["/5/api/cardsets/12"] = "{\"Id\":12,\"Code\":\"D-12\",\"Title\":\"\",\"CardsCount\":3,\"Cards\":[101,102,103]}";
        _routes["/5/api/flashcards/103/toss"] = "";
        // Built directly rather than through the factory, with the host's API client cast to its
        // concrete type.
        var deck = new CardDeckViewModel((ApiService)_host.Get<IApiService>(), (INavigationService)(object)_navigation);
        // Card 7 lies outside a deck of 3 cards.
        deck.Initialize(CardDeckViewModel.Params.DeckCard(new ObjectLink("12", "Deck"), 7));

        await deck.Load.Run(throwOnError: true);

        var slides = deck.Slides;
        // An index outside the deck opens the first card; an empty title falls back to the code.
        Assert.Equal((0, 4), (slides.PageIndex, slides.PageCount));
        Assert.Equal("D-12", deck.Title);

        var last = (CardPageViewModel)slides.GetPage(2);
        // Tossing the last card moves the slider one page on, to the completion page, and posts
        // the toss.
        last.Flashcard.IsTossed.Value = true;

        Assert.Equal(3, slides.PageIndex);
        Assert.IsType<CompletePageViewModel>(slides.GetPage(slides.PageIndex));
        Assert.Equal((3, 3), slides.Position);
        // The toss request goes out without being awaited here, so the test polls Seen until it
        // appears.
        await PresentationFoundationTests.WaitFor(() => _host.Seen.Contains("POST /5/api/flashcards/103/toss Bearer a1"));
        Assert.Contains("POST /5/api/flashcards/103/toss Bearer a1", _host.Seen);

        // Undoing the toss returns to the card's own page and sends a DELETE.
        last.Flashcard.IsTossed.Value = false;

        Assert.Equal(2, slides.PageIndex);
        await PresentationFoundationTests.WaitFor(() => _host.Seen.Contains("DELETE /5/api/flashcards/103/toss Bearer a1"));
        Assert.Contains("DELETE /5/api/flashcards/103/toss Bearer a1", _host.Seen);
    }

    [Fact]
    public async Task StudyPlanDay_SplitsCardsFromTheOtherActivities_AndRetakesCardsWhenNoneAreDue()
    {
        await SignInToSite();
        // Links use {origin} so the day's card links resolve to this listener.
        _routes["/5/api/userstudyplans/p1/days/2"] = """
            {"PrimarySpecialty":{"Id":"1","Title":"IM"},
             "Topics":[{"Topic":{"Id":"t1","Title":"Heart"},"QuestionsCount":4},{"Topic":{"Id":"t2","Title":"Lung"},"QuestionsCount":2}],
             "Progress":{"Completion":40,"ScheduledActivitiesCount":12,"CompletedActivitiesCount":9,
               "ScheduledCardsCount":5,"CompletedCardsCount":5,"ScheduledQuestionsCount":20,"CompletedQuestionsCount":8,
               "ScheduledArticlesCount":2,"CompletedArticlesCount":1,"ArticlesOptional":true,
               "Topics":{"t1":{"TopicProgress":60,"QuestionsProgress":50}}},
             "TakeDueCardsLink":{"Href":"{origin}/5/api/cardsets/due"},
             "RetakeCardsLink":{"Href":"{origin}/5/api/cardsets/retake"}}
            """;
        _routes["/5/api/cardsets/retake"] = "{\"Id\":\"77\",\"Title\":\"Retake\"}";
        var day = ViewModelFactory.Instance.Create<StudyPlanDayViewModel>(
            new StudyPlanDayViewModel.Params(new UserStudyPlanInfo { Id = "p1", StartDate = new DateTime(2024, 3, 4), Duration = 30 }, 2));

        await day.Load.Run(throwOnError: true);

        Assert.Equal((40, 0), (day.Completion, day.Total));
        // Due is scheduled minus completed: 12 - 9 = 3.
        Assert.Equal((12, 9, 3), (day.Scheduled.Activities.Total, day.Scheduled.Activities.Done, day.Scheduled.Activities.Due));
        // The questions widget counts the activities other than cards: 12 - 5 scheduled, 9 - 5 done.
        Assert.Equal((7, 4, 3), (day.Questions.Count, day.Questions.DoneCount, day.Questions.DueCount));
        // 12 matches 20 scheduled minus 8 completed questions; the article count of 1 likewise
        // matches 2 minus 1.
        Assert.Equal(12, day.Questions.ItemsDueCount);
        Assert.Equal((1, true), (day.Questions.DueContentCounts.Articles.Count, day.Questions.DueContentCounts.Articles.Optional));
        // All 5 scheduled cards are done, so none are due.
        Assert.Equal((5, 0), (day.Cards.Count, day.Cards.DueCount));
        var topics = day.BuildLayout().Tree.GetDescendants().Where(n => n.NodeType == StudyPlanDayViewModel.DayLayout.Topic)
            .Select(n => n.GetData<DayTopic>()).ToDictionary(t => t.Topic.Id, t => t.TopicProgress);
        // t2 has no entry in the progress topics, so its progress shows as 0.
        Assert.Equal(new Dictionary<string, int> { ["t1"] = 60, ["t2"] = 0 }, topics);

        // With no cards due, taking the scheduled cards follows the retake link, never the due
        // link, and then pushes a screen.
        await day.TakeScheduledCards.Run(throwOnError: true);

        Assert.Contains("POST /5/api/cardsets/retake Bearer a1", _host.Seen);
        Assert.DoesNotContain(_host.Seen, s => s.Contains("/cardsets/due"));
        Assert.Equal("Push", _navigation.Calls.Last());
    }

    /// <summary>
    /// Routes under /5/ depend on this order: sign in for token a1 first, then pick site 5.
    /// </summary>
    private async Task SignInToSite()
    {
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });
        await App.Session.SetSite("5");
    }

}
