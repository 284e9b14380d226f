using Android.App;
using AndroidX.Fragment.App;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Xunit;

namespace Nornetix.Tests;

/// <summary>
/// Screens joined to the view models 008 pushes: each push goes through the app's own
/// INavigationService (001's AndroidNavigationService, as MainApplication registers it) on the
/// Android stand-in, in a process of its own (the app's start sets statics once), signed in to
/// site 5 of the local server. The screen started must be the one that names the view model,
/// holding that view model.
/// </summary>
[Collection("App")]
public class NavigationJoinsTests
{
    private readonly AppHost _host;

    public NavigationJoinsTests(AppHost host)
    {
        _host = host;
    }

    // The listener signs the user in to site 5 and knows nothing else.
    private void AnswerSignIn() =>
        _host.Respond = (request, body) => request.Url.AbsolutePath switch
        {
            "/token" => (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}"),
            "/2/api/users/u7" => (200, "{\"Id\":\"u7\",\"FirstName\":\"Ann\"}"),
            "/5/api/specification" => (200, "{\"Specialties\":[]}"),
            "/5/api/membership" => (200, "{\"Permissions\":[]}"),
            _ => (404, ""),
        };

    [Theory]
    [InlineData(nameof(ShowTestReview), "UniversalFragmentHostActivity > TestRunFragment > TestRunViewModel")]
    [InlineData(nameof(ShowTaggedContent), "TaggentContentActivity > TaggentContentSubmenuFragment > TaggentContentSubmenuViewModel")]
    [InlineData(nameof(TopicsSpecialitiesList), "UniversalFragmentHostActivity > SpecialtyFragment > SelectSpecialityViewModel")]
    public void Push_OfAJoinedViewModel_StartsTheScreenThatNamesIt(string push, string screen)
    {
        AnswerSignIn();

        Assert.Equal(screen, ChildProcess.Run(typeof(NavigationJoinsTests), push, network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl }));
    }

    [Fact]
    public void TopicsSpecialitiesList_OpensTopicsAsASectionOfTheSideMenu_WithItsDrawers()
    {
        AnswerSignIn();

        Assert.Equal("SpecialtyFragment, left SideMenuFragment, right ProfileFragment", ChildProcess.Run(typeof(NavigationJoinsTests), nameof(TopicsDrawers), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl }));
    }

    private static async Task<string> TopicsDrawers()
    {
        await SignIn();
        ObjectFactory.Instance.Get<INavigationService>().TopicsSpecialitiesList();
        var activity = (FragmentActivity)Instrumentation.Current.Activities.Last();
        var fragments = activity.SupportFragmentManager;
        return $"{fragments.FindFragmentById(Resource.Id.containerLayout)?.GetType().Name}, left {fragments.FindFragmentById(Resource.Id.left_drawer)?.GetType().Name}, right {fragments.FindFragmentById(Resource.Id.right_drawer)?.GetType().Name}";
    }

    [Fact]
    public void Put_ReplacesTheCurrentScreen_WhereASetStartsANewTask()
    {
        AnswerSignIn();

        Assert.Equal("SpecialtyFragment, TestRunFragment", ChildProcess.Run(typeof(NavigationJoinsTests), nameof(PutOverAPush), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl }));
    }

    /// <summary>
    /// A section set, a screen pushed over it, then a test run put in place of that screen: the
    /// screens left, as the back key would find them.
    /// </summary>
    private static async Task<string> PutOverAPush()
    {
        await SignIn();
        var navigation = ObjectFactory.Instance.Get<INavigationService>();
        navigation.TopicsSpecialitiesList();
        navigation.ShowTaggedContent();
        navigation.Put<TestRunViewModel>(TestKey.ForTestRun("T1"));
        return string.Join(", ", Instrumentation.Current.Activities.Where(x => !x.IsFinishing)
            .Select(x => ((FragmentActivity)x).SupportFragmentManager.FindFragmentById(Resource.Id.containerLayout)?.GetType().Name ?? x.GetType().Name));
    }

    private static async Task<string> ShowTestReview()
    {
        await SignIn();
        ObjectFactory.Instance.Get<INavigationService>().ShowTestReview("T1");
        return Shown();
    }

    private static async Task<string> ShowTaggedContent()
    {
        await SignIn();
        ObjectFactory.Instance.Get<INavigationService>().ShowTaggedContent();
        return Shown();
    }

    private static async Task<string> TopicsSpecialitiesList()
    {
        await SignIn();
        ObjectFactory.Instance.Get<INavigationService>().TopicsSpecialitiesList();
        return Shown();
    }

    private static async Task SignIn()
    {
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });
        await App.Session.SetSite("5");
    }

    /// <summary>
    /// The activity on top, the fragment it shows and that fragment's view model.
    /// </summary>
    private static string Shown()
    {
        var activity = Instrumentation.Current.Activities.Last();
        var fragment = ((FragmentActivity)activity).SupportFragmentManager.Fragments.Last();
        var model = fragment.GetType().GetProperty("ViewModel")!.GetValue(fragment);
        return $"{activity.GetType().Name} > {fragment.GetType().Name} > {model!.GetType().Name}";
    }
}
