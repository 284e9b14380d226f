using Android.App;
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cards;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Features.Articles;
using Nornetix.UI.Droid.Features.Cards;
using Nornetix.UI.Droid.Features.Cards.CardDeck;
using Nornetix.UI.Droid.Features.Home;
using Nornetix.UI.Droid.Fragments.QBank.TestExecution;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// Links that open in the app (a site's link the device hands to it, a link the app itself views,
/// a link in a comment) and a created deck's start, run from the app's start in a process of its own
/// on the device's main thread, signed in to site 5 of the local listener.
/// </summary>
[Collection("App")]
public class AppLinkTests : ScreenJobsHost
{
    public AppLinkTests(AppHost host) : base(host)
    {
        _routes["GET /api/articles/by-pmid/31000101/id"] = "{\"ItemId\":101}";
        _routes["GET /api/articles/101"] = "{\"Id\":\"101\",\"Title\":\"Hamstring versus patellar tendon grafts\",\"Type\":1," +
            $"\"CommentsLink\":{{\"Href\":\"{_host.BaseUrl}5/api/comments\",\"Meta\":{{\"Count\":0}}}}}}";
        _routes["GET /5/api/content/Evidence/101/userattributes"] = "{\"Progress\":0,\"IsTagged\":false}";
    }

    [Fact]
    public void SiteLink_HandedToTheApp_OpensItsArticle()
    {
        Assert.Equal("ArticleViewFragment: Hamstring versus patellar tendon grafts", RunInChild(nameof(SiteLinkOpened)));
    }

    /// <summary>
    /// A site's link to an article, handed to the app as another app hands it on: a view intent in
    /// a new task.
    /// </summary>
    internal static Task<string> SiteLinkOpened() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://step2.qbank.example/evidence/31000101"))
            .AddCategory(Intent.CategoryBrowsable).AddFlags(ActivityFlags.NewTask));
        return await ArticleShown();
    });

    [Fact]
    public void UnmatchedSiteLink_HandedToTheApp_OpensTheBrowserOverTheStartPage()
    {
        Assert.Equal("browser: https://step2.qbank.example/some/unknown/page / over ActivityFragment", RunInChild(nameof(UnmatchedSiteLinkOpened)));
    }

    /// <summary>
    /// A link of a site's address that no page of the app takes, handed to the app in a new task:
    /// the start page is set and the browser opens the link over it.
    /// </summary>
    internal static Task<string> UnmatchedSiteLinkOpened() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        var url = "https://step2.qbank.example/some/unknown/page";
        Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)).AddCategory(Intent.CategoryBrowsable).AddFlags(ActivityFlags.NewTask));
        Intent browser = null;
        await WaitFor(() => (browser = Instrumentation.Current.StartedIntents.LastOrDefault(x => x.Data?.ToString() == url && x.Component == null)) != null);
        var start = (FragmentActivity)Top();
        return $"{(browser.Selector?.Categories.Contains(Intent.CategoryAppBrowser) == true ? "browser" : "app")}: {browser.Data} / over {start.SupportFragmentManager.Fragments.Last().GetType().Name}";
    });

    [Fact]
    public void SmartTestLink_ViewedByTheApp_StartsTheSmartTest()
    {
        _routes["POST /5/api/tests/learn"] = "{\"Id\":\"S-1\",\"TestCode\":\"S-1\",\"TestName\":\"Smart test\",\"ExecutionMode\":5,\"QuestionsCount\":0,\"Questions\":[],\"Answers\":[]}";

        Assert.Equal("TestRunFragment", RunInChild(nameof(SmartTestLinkViewed)));
        Assert.Single(_requests, x => x.StartsWith("POST /5/api/tests/learn?repeat=False&studyPlanId=6&day=1"));
    }

    /// <summary>
    /// The smart test's link viewed by the app itself, as a study plan day's link is.
    /// </summary>
    internal static Task<string> SmartTestLinkViewed() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowUrl("https://step2.qbank.example/Site/TestMaster/CreateSmartLearningExam?scope=learning&sp=6&day=1");
        await WaitFor(() => Top() is FragmentActivity { SupportFragmentManager.Fragments: [TestRunFragment, ..] });
        return ((FragmentActivity)Top()).SupportFragmentManager.Fragments[0].GetType().Name;
    });

    [Fact]
    public void CommentLink_OnTheHomeFeed_OpensItsArticle_AndBackComesToTheFeed()
    {
        _routes["GET /5/api/activity/advanced"] = "{\"Total\":1,\"Items\":[{\"Target\":{\"Id\":\"31\",\"Type\":5},\"Date\":\"2026-12-11T08:15:00\"," +
            "\"User\":{\"Id\":\"u3\",\"FirstName\":\"Cy\",\"LastName\":\"Do\"},\"Message\":\"Commented on a case.\"," +
            "\"Comment\":{\"Id\":311,\"Text\":\"Trial https://step2.qbank.example/evidence/31000101 is the one\",\"Date\":\"2026-12-11T08:15:00\"}," +
            "\"Case\":{\"Id\":\"31\",\"Code\":\"C-31\",\"Question\":\"Which graft?\",\"Images\":[]}}]}";

        Assert.Equal("ArticleViewFragment: Hamstring versus patellar tendon grafts / back: ActivityFragment", RunInChild(nameof(CommentLinkTapped)));
    }

    /// <summary>
    /// The home feed's comment, its link tapped as the text's link movement answers a touch on it,
    /// then the back key on the article, as the device ends it: the screen it comes back to.
    /// </summary>
    internal static Task<string> CommentLinkTapped() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowHomeDashboard();
        TextView text = null;
        await WaitFor(() => (text = Descendants(Top().FindViewById(Android.Resource.Id.Content)).OfType<MessageView>().SelectMany(Descendants).OfType<TextView>()
            .FirstOrDefault(x => x.Text.Contains("https://"))) != null);
        var link = ((ISpanned)text.TextFormatted).GetSpans(0, text.Text.Length, Java.Lang.Class.FromType(typeof(ClickableSpan))).Cast<ClickableSpan>().Single();

        link.OnClick(text);
        var shown = await ArticleShown();
        var article = Top();
        article.OnBackPressed();
        var below = (FragmentActivity)Top();
        EndAndReturn(article, below);
        // The links' screen gave its place to the article, so back comes to the feed.
        await WaitFor(() => below.SupportFragmentManager.Fragments.OfType<ActivityFragment>().SingleOrDefault()?.ViewModel?.IsActive == true);
        return $"{shown} / back: {((FragmentActivity)Top()).SupportFragmentManager.Fragments.Last().GetType().Name}";
    });

    [Fact]
    public void CreatedDeck_IsStartedOnce()
    {
        _routes["POST /5/api/cardsets"] = "{\"Id\":\"4\",\"Title\":\"Knee review\"}";
        _routes["POST /5/api/cardsets/4/start"] = "{\"Id\":\"9\",\"Title\":\"Take\"}";
        _routes["GET /5/api/cardsets/4"] = "{\"Id\":4,\"Title\":\"Knee review\",\"CardsCount\":0,\"Cards\":[]}";

        Assert.Equal("1 deck screen", RunInChild(nameof(DeckCreated)));
        Assert.Single(_requests, x => x.StartsWith("POST /5/api/cardsets/4/start"));
    }

    /// <summary>
    /// A deck named and created, then the device's part once the create screen has finished: it is
    /// paused, stopped and destroyed, as examples/Start's settling ends a finished activity.
    /// </summary>
    internal static Task<string> DeckCreated() => MediaScreensTests.OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().Push<CreateCardDeckViewModel>(new CreateCardDeckViewModel.Params
        {
            AvailableCardsCount = 4,
            CardsLookup = new Nornetix.Core.Data.Cards.Lookup.FlashCardLookup(),
        });
        var create = (FragmentActivity)Top();
        var view = create.SupportFragmentManager.Fragments.OfType<CreateCardDeckFragment>().Single().View;
        Descendants(view).OfType<EditText>().Single(x => x.Hint == "Deck name").Text = "Knee review";
        view.FindViewById<Button>(Resource.Id.proceedButton).PerformClick();
        await WaitFor(() => create.IsFinishing);

        var instrumentation = Instrumentation.Current;
        instrumentation.CallActivityOnPause(create);
        instrumentation.CallActivityOnStop(create);
        instrumentation.CallActivityOnDestroy(create);
        var decks = instrumentation.Activities.OfType<FragmentActivity>().Where(x => x.SupportFragmentManager.Fragments.OfType<CardDeckFragment>().Any()).ToList();
        await WaitFor(() => decks.All(x => x.SupportFragmentManager.Fragments.OfType<CardDeckFragment>().Single().ViewModel.Load.State != Nornetix.Core.Presentation.Common.AsyncOperationState.Running));
        return $"{decks.Count} deck screen";
    });

    private static async Task<string> ArticleShown()
    {
        ArticleViewFragment article = null;
        await WaitFor(() => (article = (Top() as FragmentActivity)?.SupportFragmentManager.Fragments.OfType<ArticleViewFragment>().SingleOrDefault())?.View != null
            && Texts(article.View).Contains("Hamstring versus patellar tendon grafts"));
        return $"{article?.GetType().Name}: {Texts(article.View).FirstOrDefault(x => x == "Hamstring versus patellar tendon grafts")}";
    }

    private static Activity Top() => Instrumentation.Current.Activities.LastOrDefault(x => !x.IsFinishing);

    private string RunInChild(string scenario) =>
        ChildProcess.Run(typeof(AppLinkTests), scenario, network: true, new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });
}
