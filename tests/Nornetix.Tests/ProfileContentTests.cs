/*
 * Drives member-profile, profile-editor, skill-grade and SAE-tracker screens from start to finish.
 * Each fact, except the badge check, sets JSON answers in the routes set, runs a static scenario
 * by name in a child process given the host's URL, and compares the string the scenario returns.
 * The constructor wraps the host's responder so that routes set here answer first, and posts under
 * /2/api/users/ are kept in _sent for the facts to check. Scenarios sign in, navigate through the
 * app's navigation service, find their screen with Top, act on its views and wait for the outcome
 * before reading texts. Routes must be set before the child starts, since its requests are
 * answered while it runs.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Microsoft.Toolkit.Mvvm.Messaging;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Account.Badges;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Activities.CME;
using Nornetix.UI.Droid.Features.ProfileUpdate;
using Nornetix.UI.Droid.Fragments.Person;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// A member's profile, the user's profile editor and the CME tracker, each run in a process started
/// as the app starts (their services build the site's URLs from the app's host setting).
/// </summary>
[Collection("App")]
public class ProfileContentTests : ScreenJobsHost
{
    /// <summary>
    /// The profile several facts reuse: the comments tab enabled, empty sections and one social
    /// link. Facts change it with string Replace, so the replaced fragments must stay exactly as
    /// written here.
    /// </summary>
    private const string Member = "{\"Id\":\"101\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\",\"Title\":\"MD\",\"UserProfileInfo\":{" +
        "\"ProfileTabsAccessibilitySettings\":{\"ShouldShowCommentsTab\":true},\"Expertise\":[],\"EducationInfo\":[],\"Affiliations\":[]," +
        "\"SocialMediaLinks\":[{\"SocialMediaLinkId\":1,\"SocialMediaTypeId\":1,\"Link\":\"https://twitter.example.com/boek\",\"Username\":\"@boek\"}]}}";

    /// <summary>
    /// Only posts under /2/api/users/ land here, each as "POST path body", so a fact can assert on
    /// exactly what one screen sent.
    /// </summary>
    private readonly List<string> _sent = new();

    /// <summary>
    /// Runs once for each fact, before any fact sets its routes; the wrapper reads _routes when
    /// each request arrives, so later changes still take effect.
    /// </summary>
    public ProfileContentTests(AppHost host) : base(host)
    {
        // The profile's routes (site 2) are answered from the routes set, and what is posted there kept.
        var respond = _host.Respond;
        _host.Respond = (request, body) =>
        {
            var path = request.Url.AbsolutePath;
            // Responses may be produced off the test's thread, so adds are made under the list's
            // lock.
            if (request.HttpMethod == "POST" && path.StartsWith("/2/api/users/"))
                lock (_sent) _sent.Add($"POST {path} {body}");
            // The key leaves out the query string: a request for GET /2/api/users/101?x=1 still
            // matches "GET /2/api/users/101". A path with no route falls back to the responder
            // this one wrapped.
            return _routes.TryGetValue($"{request.HttpMethod} {path}", out var json) ? (200, json) : respond(request, body);
        };
    }

    /// <summary>
    /// The scenario's name comes through nameof, so a rename keeps the fact and its scenario in
    /// step. BaseUrl and BaseSiteUrl both point at the host, so requests to both settings reach the
    /// same responder.
    /// </summary>
    private string RunInChild(string scenario) =>
        ChildProcess.Run(typeof(ProfileContentTests), scenario, network: true, new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl, ["BaseSiteUrl"] = _host.BaseUrl });

    /// <summary>
    /// Waits until a fragment of type T with a view exists anywhere in the running activities, then
    /// returns it.
    /// </summary>
    private static async Task<T> Top<T>() where T : Fragment
    {
        // Flattens a fragment tree with each parent ahead of its own children, so nested child
        // fragments such as a profile's tab pages are found too.
        IEnumerable<Fragment> All(IEnumerable<Fragment> fragments) => fragments.SelectMany(x => All(x.ChildFragmentManager.Fragments).Prepend(x));
        // Takes the last match across all activities, which favours the most recently opened
        // activity and the deepest fragment.
        T Find() => All(Instrumentation.Current.Activities.OfType<FragmentActivity>().SelectMany(x => x.SupportFragmentManager.Fragments)).OfType<T>().LastOrDefault();
        // Find is run again after the wait rather than reusing a result, so the fragment returned
        // is one whose view is set.
        await WaitFor(() => Find()?.View != null);
        return Find();
    }

    /// <summary>
    /// Throws if no button carries the text, which makes a missing button fail the scenario at
    /// once.
    /// </summary>
    private static Button Button(View view, string text) => Descendants(view).OfType<Button>().First(x => x.Text == text);

    [Fact]
    public void ProfileBadges_ShareAndCare_TakeTheirBlueAndRedStyles()
    {
        var badges = new BadgesViewModel(new Nornetix.Core.Data.Users.UserInfo { UserProfileInfo = new() { Badges = new() { new() { BadgeType = Nornetix.Core.Data.Users.BadgeType.Teaching }, new() { BadgeType = Nornetix.Core.Data.Users.BadgeType.PatientCare } } } });

        // The badges keep their order: Teaching maps to Share and PatientCare to Care through
        // BadgeStyle.GetBy.
        Assert.Equal(new[] { BadgeStyle.Share, BadgeStyle.Care }, badges.Items.Select(BadgeStyle.GetBy));
    }

    [Fact]
    public void MemberProfile_Follow_OpensTheSocialMediaScreen_WhoseFollowOpensTheMembersLink()
    {
        _routes["GET /2/api/users/101"] = Member;

        var shown = RunInChild(nameof(MemberFollowed));

        Assert.Equal("FollowSocialMediasScreenFragment TWITTER @boek / https://twitter.example.com/boek", shown);
    }

    /// <summary>
    /// The member's profile as a chair's row opens it, its Follow, then the Follow of the link's row.
    /// </summary>
    internal static async Task<string> MemberFollowed()
    {
        await SignInToSite();
        // Opens the profile through the navigation service, as the app does, so Top must search
        // every activity for where it lands.
        ObjectFactory.Instance.Get<INavigationService>().ShowProfileInfo(new ObjectLink("101", "Bo Ek"));
        var profile = await Top<PersonProfileFragment>();
        // The click only goes ahead once a visible Follow exists; an earlier click would find no
        // button or a hidden one.
        await WaitFor(() => Descendants(profile.View).OfType<Button>().Any(x => x.Text == "Follow" && x.Visibility == ViewStates.Visible));
        Button(profile.View, "Follow").PerformClick();
        var follow = await Top<FollowSocialMediasScreenFragment>();
        Button(follow.View, "Follow").PerformClick();

        // Keeps only the two expected texts, then appends the data of the last intent started,
        // which is the link the second Follow opened.
        return $"{follow.GetType().Name} {string.Join(" ", Texts(follow.View).Where(x => x is "TWITTER" or "@boek"))} / {Instrumentation.Current.StartedIntents.Last().Data}";
    }

    [Fact]
    public void MemberProfile_WithNoProfileDetails_LoadsWithItsInfoTab_AndNoFollow()
    {
        // This member has no UserProfileInfo at all, so the profile must load from the bare
        // fields.
        _routes["GET /2/api/users/101"] = "{\"Id\":\"101\",\"FirstName\":\"Bo\",\"LastName\":\"Ek\",\"Title\":\"MD\"}";

        Assert.Equal("Info / Follow Gone", RunInChild(nameof(ProfileWithoutDetailsShown)));
    }

    /// <summary>
    /// The member's profile, once loaded: its tabs and its Follow's visibility.
    /// </summary>
    internal static async Task<string> ProfileWithoutDetailsShown()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowProfileInfo(new ObjectLink("101", "Bo Ek"));
        var profile = await Top<PersonProfileFragment>();
        // Waits for IsLoaded and for the Follow button to exist, since the scenario reads that
        // button's visibility right after.
        await WaitFor(() => profile.ViewModel.IsLoaded && Descendants(profile.View).OfType<Button>().Any(x => x.Text == "Follow"));

        // Joins the tab source's values with spaces, so a profile offering only the info tab
        // yields "Info".
        return $"{string.Join(" ", profile.ViewModel.Tabs.DataSource.Items.Select(x => x.Value))} / Follow {Button(profile.View, "Follow").Visibility}";
    }

    [Fact]
    public void MemberProfile_AnAffiliationRow_ShowsItsHospitalAndItsPhone()
    {
        // Swaps the empty affiliations array for one row; the fact expects that row's hospital,
        // place and phone as three texts.
        _routes["GET /2/api/users/101"] = Member.Replace("\"Affiliations\":[]",
            "\"Affiliations\":[{\"HospitalId\":7,\"HospitalName\":\"Boston General\",\"City\":\"Boston\",\"State\":\"MA\",\"Country\":\"US\",\"PhoneNumber\":\"617-555-0100\"}]");

        Assert.Equal("Boston General | Boston, MA, US | 617-555-0100", RunInChild(nameof(AffiliationShown)));
    }

    /// <summary>
    /// The member's Info tab, its affiliations' section opened, then its row's texts.
    /// </summary>
    internal static async Task<string> AffiliationShown()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowProfileInfo(new ObjectLink("101", "Bo Ek"));
        var info = await Top<PersonInfoFragment>();
        var list = Descendants(info.View).OfType<AndroidX.RecyclerView.Widget.RecyclerView>().Single();
        // The section header must appear before it can be clicked; Parent == list picks the list's
        // direct row rather than a view nested in it.
        await WaitFor(() => Texts(list).Contains("AFFILATIONS"));
        Descendants(list).First(x => x.Parent == list && Texts(x).Contains("AFFILATIONS")).PerformClick();
        await WaitFor(() => Texts(list).Contains("Boston, MA, US"));

        // Returns every text of the row holding the city line, in view order, joined with " | ".
        return string.Join(" | ", Texts(Descendants(list).First(x => x.Parent == list && Texts(x).Contains("Boston, MA, US"))));
    }

    [Fact]
    public void MemberProfile_ACommentRow_OpensTheVideoItWasWrittenOn()
    {
        _routes["GET /2/api/users/101"] = Member;
        // Answers the Comments tab's list with a single comment, which the scenario then taps.
        _routes["GET /2/api/users/comments/101"] = "{\"Total\":1,\"Items\":[{\"CommentId\":502,\"UserId\":101,\"UserFirstName\":\"Bo\",\"UserLastName\":\"Ek\"," +
            "\"Text\":\"Mind the portal's height.\",\"Date\":\"2026-12-08T11:20:00\",\"Target\":{\"Id\":\"301\",\"Type\":32}}]}";

        Assert.Equal("VideoFragment", RunInChild(nameof(CommentOpened)));
    }

    /// <summary>
    /// The member's profile, its Comments tab, then the comment's row tapped.
    /// </summary>
    internal static async Task<string> CommentOpened()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowProfileInfo(new ObjectLink("101", "Bo Ek"));
        var profile = await Top<PersonProfileFragment>();
        // Waits for exactly one "Comments" text so that the Single below finds one view and does
        // not throw.
        await WaitFor(() => Texts(profile.View).Count(x => x == "Comments") == 1);
        Descendants(profile.View).OfType<TextView>().Single(x => x.Text == "Comments").PerformClick();
        var comments = await Top<PersonCommentsFragment>();
        await WaitFor(() => Texts(comments.View).Contains("Mind the portal's height."));
        var list = Descendants(comments.View).OfType<AndroidX.RecyclerView.Widget.RecyclerView>().Single();
        // Taps the first direct child of the list, the only comment's row.
        Descendants(list).First(x => x.Parent == list).PerformClick();
        // The comment opens in the last activity; the return then names that activity's last
        // fragment, which the fact expects to be VideoFragment.
        await WaitFor(() => Instrumentation.Current.Activities.OfType<FragmentActivity>().Last().SupportFragmentManager.Fragments.Any(x => x.GetType().Name == "VideoFragment"));

        return Instrumentation.Current.Activities.OfType<FragmentActivity>().Last().SupportFragmentManager.Fragments.Last().GetType().Name;
    }

    [Fact]
    public void MemberProfile_LearnActivity_LoadsItsChartFromTheSiteSet()
    {
        // Swaps the comments-tab flag for the learning-tab flag, so the profile offers Learn
        // Activity.
        _routes["GET /2/api/users/101"] = Member.Replace("\"ShouldShowCommentsTab\"", "\"ShouldShowLearningTab\"");
        _routes["GET /5/api/statistics/101/rank"] = "{\"Rank\":12,\"TotalRanksCount\":240,\"PreviousRank\":15,\"TotalCountForPreviousRank\":230}";
        _routes["GET /mobile/userActivityCharts/learn/101"] = "<html><body><table><tr><td>2026-12</td><td>6</td></tr></table></body></html>";

        // Expects the chart's full address, query included, as the WebView holds it, followed by
        // the page's cell texts taken from the HTML route.
        Assert.Equal($"{_host.BaseUrl}mobile/userActivityCharts/learn/101?pointsType=0&period=6&take=7&width=1080 2026-12 6", RunInChild(nameof(LearnChartShown)));
    }

    /// <summary>
    /// The member's profile, its Learn Activity tab, then the chart page's address and text once shown.
    /// </summary>
    internal static async Task<string> LearnChartShown()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowProfileInfo(new ObjectLink("101", "Bo Ek"));
        var profile = await Top<PersonProfileFragment>();
        await WaitFor(() => Texts(profile.View).Contains("Learn Activity"));
        Descendants(profile.View).OfType<TextView>().Single(x => x.Text == "Learn Activity").PerformClick();
        // Matches only a WebView whose page has text, so a web view created before its page loaded
        // is passed over.
        Android.Webkit.WebView Chart() => Descendants(profile.View).OfType<Android.Webkit.WebView>().FirstOrDefault(x => x.PageText.Count > 0);
        await WaitFor(() => Chart() != null);

        return $"{Chart().Url} {string.Join(" ", Chart().PageText)}";
    }

    [Fact]
    public void UpdateProfile_CommentsPrivacyPicked_IsSent_AndShowsChosen()
    {
        // Both privacy levels start out the same, so the fact can show that only the comments
        // level changes.
        _routes["GET /2/api/users/u7"] = "{\"Id\":\"u7\",\"FirstName\":\"Ann\",\"LastName\":\"Lee\",\"UserProfileInfo\":{" +
            "\"ProfileTabsPrivacySetting\":{\"PublicationsTabSetting\":3,\"CommentsTabSetting\":3},\"Expertise\":[],\"EducationInfo\":[],\"Affiliations\":[],\"SocialMediaLinks\":[]}}";
        _routes["GET /2/api/users/comments/u7"] = "{\"Total\":0,\"Items\":[]}";
        _routes["GET /5/api/authoredsearch"] = "{\"SearchHits\":{\"Total\":0,\"Items\":[]},\"ResultsMap\":{},\"TotalResultsCount\":0,\"SortFiltersForResult\":[]}";

        var shown = RunInChild(nameof(CommentsPrivacyChanged));

        // Only the comments' level is sent: the publications' stays as the profile read it.
        Assert.Equal("Comments Community, Publications Community / Comments Colleagues, Publications Community", shown);
        // Exactly one post must arrive, the comments level's update, with its level as the body.
        Assert.Equal("POST /2/api/users/updatecommentsprivacylevel 2", Assert.Single(_sent));
    }

    /// <summary>
    /// Update Profile as the account menu opens it, then its comments' Colleagues picked: the
    /// levels chosen before and after.
    /// </summary>
    internal static async Task<string> CommentsPrivacyChanged()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().Push<EditProfileViewModel>();
        var profile = await Top<EditProfileFragment>();
        // Gathers the content descriptions of selected views and sorts them, so the result does
        // not depend on layout order.
        string Chosen() => string.Join(", ", Descendants(profile.View).Where(x => x.Selected && x.ContentDescription != null).Select(x => x.ContentDescription).OrderBy(x => x));
        await WaitFor(() => Chosen().Contains("Comments"));
        var before = Chosen();

        Descendants(profile.View).Single(x => x.ContentDescription == "Comments Colleagues").PerformClick();
        // Also waits until Comments is no longer busy, so the update's post has finished before
        // the parent reads _sent.
        await WaitFor(() => Chosen().Contains("Comments Colleagues") && !profile.ViewModel.Comments.IsBusy);

        return $"{before} / {Chosen()}";
    }

    [Fact]
    public void GradeSkill_VisualSign_OpensTheSignInTheMediaDialog()
    {
        // The evaluation carries a VisualSignUrl, which the sign button opens in the media dialog.
        _routes["GET /5/api/skillevaluations/se1"] = "{\"Id\":\"se1\",\"User\":{\"Id\":\"m3\",\"User\":{\"Id\":\"u3\",\"FirstName\":\"Cy\",\"LastName\":\"Dahl\"}}," +
            "\"Skill\":{\"Id\":\"s1\",\"Title\":\"Portal placement\"},\"VisualSignUrl\":\"https://media.example.com/signs/se1.png\"}";

        Assert.Equal("MediaCollectionDialogFragment", RunInChild(nameof(VisualSignViewed)));
    }

    /// <summary>
    /// The grade of a skill as its to-do ticket opens it, then its Visual sign.
    /// </summary>
    internal static async Task<string> VisualSignViewed()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowSkillTicket("se1");
        var grade = await Top<Nornetix.UI.Droid.Fragments.Skills.GradeSkillFragment>();
        var sign = grade.View.FindViewById<Button>(Resource.Id.grade_skill_visual_sign);
        // Clicks only once the sign button is visible, since an earlier click would be lost.
        await WaitFor(() => sign.Visibility == ViewStates.Visible);
        sign.PerformClick();

        // Top waits for the dialog fragment's view, so the name comes back only once the dialog is
        // shown.
        return (await Top<Nornetix.UI.Droid.Fragments.MediaCollectionDialogFragment>())?.GetType().Name;
    }

    [Fact]
    public void SaeTracker_AfterAnExamIsSubmitted_KeepsItsRows_AndShowsTheExamDone()
    {
        // Two required exams: the first completed, the second not yet taken.
        const string Tracker = "{\"Id\":501,\"GroupName\":\"Knee SAE 2026\",\"State\":\"Started\",\"HaveSurvey\":false," +
            "\"Tests\":[{\"TestCode\":\"SAE1\",\"Title\":\"Knee SAE part 1\",\"Required\":true,\"QuestionsCount\":20,\"Score\":85,\"Completed\":true,\"Succeed\":true}," +
            "{\"TestCode\":\"SAE2\",\"Title\":\"Knee SAE part 2\",\"Required\":true,\"QuestionsCount\":20,\"Completed\":false,\"Succeed\":false}]}";
        _routes["GET /5/api/cme/501"] = Tracker;
        var respond = _host.Respond;
        // Wraps the responder again on top of the constructor's wrapper, so the tracker route can
        // be rewritten once it has been served.
        _host.Respond = (request, body) =>
        {
            // The answer is taken before the rewrite, so the first load gets the original tracker;
            // every later load gets the completed one. Repeating the Replace on the constant gives
            // the same text.
            var answer = respond(request, body);
            // The exam is then completed at the server, so the tracker reads it done when it loads again.
            if (request.Url.AbsolutePath == "/5/api/cme/501")
                _routes["GET /5/api/cme/501"] = Tracker.Replace("\"Completed\":false,\"Succeed\":false", "\"Score\":90,\"Completed\":true,\"Succeed\":true");
            return answer;
        };

        var shown = RunInChild(nameof(SaeTrackerAfterSubmit));

        Assert.Equal("Knee SAE part 1 Review | Knee SAE part 2 Take Exam / Knee SAE part 1 Review | Knee SAE part 2 Review", shown);
    }

    /// <summary>
    /// The SAE tracker as the CME list opens it, then the second exam's run telling of its submit
    /// as a test run does.
    /// </summary>
    internal static async Task<string> SaeTrackerAfterSubmit()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowSaeTracker(501);
        // ShowSaeTracker starts its own activity; the cast throws if the last activity is of
        // another type.
        var tracker = (CmeSaeTrackerActivity)Instrumentation.Current.Activities.Last();
        var list = tracker.FindViewById<ListView>(Resource.Id.cme_tracker_list);
        // The rows the list shows: the exams' between the program's and the certificate's.
        string Rows() => string.Join(" | ", Enumerable.Range(1, list.ChildCount - 2).Select(list.GetChildAt)
            .Select(row => $"{Texts(row).First()} {Texts(row).Last(x => !string.IsNullOrEmpty(x))}"));
        // Four rows are expected: the program's row, the two exams, then the certificate's.
        // Range(1, 4 - 2) reads rows 1 and 2, giving for example "Knee SAE part 2 Take Exam".
        await WaitFor(() => list.ChildCount == 4);
        var before = Rows();

        // Sends the submit message a test run sends; the next wait expects the rows to change to
        // what the rewritten route answers.
        ObjectFactory.Instance.Get<IMessenger>().Send(new TestRunViewModel.TestSubmitMessage { TestCode = "SAE2" });
        // ChildCount is checked again so that Rows never reads children missing while the list
        // refills.
        await WaitFor(() => list.ChildCount == 4 && Rows() != before);

        return $"{before} / {Rows()}";
    }
}
