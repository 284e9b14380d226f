using System.Reactive.Linq;
using Android.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Fragment.App;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Media;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Features.Content;
using Nornetix.UI.Droid.Features.Evidence;
using Nornetix.UI.Droid.Features.Articles;
using Nornetix.UI.Droid.Features.Podcasts;
using Nornetix.UI.Droid.Features.Videos;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// 001's evidence, video, podcast and tagged-content screens, opened as the app's navigation opens
/// them, in a process started as the app starts (the feature services build the site's URLs from
/// the app's host setting), against ScreenJobsHost's listener.
/// </summary>
[Collection("App")]
public class MediaScreensTests : ScreenJobsHost
{
    public MediaScreensTests(AppHost host) : base(host)
    {
    }

    private string RunScreen(string scenario) =>
        ChildProcess.Run(typeof(MediaScreensTests), scenario, network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

    private static T Shown<T>() where T : Fragment =>
        ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.OfType<T>().Single();

    private static IEnumerable<View> ListRows(ListView list) =>
        Enumerable.Range(0, list.Adapter?.Count ?? 0).Select(i => list.Adapter.GetView(i, null, list));

    [Fact]
    public void EvidenceDashboard_ListsTheSpecialitysEvidence_AndARowOpensItsArticle()
    {
        _routes["GET /5/api/evidence/list"] = "{\"Total\":2,\"Items\":[" +
            "{\"Id\":101,\"ItemType\":0,\"PostId\":101,\"Title\":\"Graft study\",\"JournalName\":\"JBJS\",\"Responses\":4}," +
            "{\"Id\":103,\"ItemType\":1,\"Name\":\"Graft footprint\",\"AuthorFullName\":\"Ann Lee\"}]}";
        _routes["GET /api/articles/101"] = "{\"Id\":\"101\",\"Title\":\"Graft study\",\"Type\":1}";
        _requests.Clear();

        var shown = RunScreen(nameof(EvidenceDashboard));

        Assert.Equal("Knee: Graft study JBJS | Graft footprint Ann Lee / ArticleViewFragment", shown);
        var asked = _requests.Where(x => x.StartsWith("GET /5/api/evidence/list?")).Select(x => Query(x, "Specialty", "take")).ToArray();
        Assert.Equal(new[] { ("9", "20") }, asked);
    }

    /// <summary>
    /// The evidence dashboard opened as the evidence specialities open it, its rows, then the
    /// screen the first row's tap opens.
    /// </summary>
    internal static async Task<string> EvidenceDashboard()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowEvidenceDashboard(new ObjectLink("9", "Knee"));
        var fragment = Shown<DashboardFragment>();
        var list = fragment.View.FindViewById<ListView>(Resource.Id.evidence_list);
        await WaitFor(() => list.Adapter.Count == 2);

        var rows = ListRows(list).Select(row => $"{row.FindViewById<TextView>(Resource.Id.TitleView).Text} {row.FindViewById<TextView>(Resource.Id.JournalNameView).Text}");
        list.PerformItemClick(list.Adapter.GetView(0, null, list), 0, 0);
        var article = ((FragmentActivity)Instrumentation.Current.Activities.Last()).SupportFragmentManager.Fragments.Single();
        return $"{fragment.NavigationItem.Title}: {string.Join(" | ", rows)} / {article.GetType().Name}";
    }

    [Fact]
    public void EvidenceArticle_CommentsButton_OpensTheArticlesComments()
    {
        _routes["GET /api/articles/101"] = "{\"Id\":\"101\",\"Title\":\"Graft study\",\"Type\":1,\"CommentsLink\":{\"Href\":\"5/api/comments/range?id=101&type=Evidence\",\"Meta\":{\"Count\":1}}}";
        _routes["GET /5/api/content/Evidence/101/userattributes"] = "{\"Progress\":0,\"IsTagged\":false}";
        _requests.Clear();

        var shown = RunScreen(nameof(EvidenceArticleComments));

        Assert.Equal("Graft study: Comments / CommentsPopupFragment", shown);
    }

    /// <summary>
    /// An evidence article opened as its dashboard row opens it, then its comments button tapped.
    /// </summary>
    internal static async Task<string> EvidenceArticleComments()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowArticle(new ObjectLink { Id = "101" });
        var article = Shown<ArticleViewFragment>();
        await WaitFor(() => article.ViewModel.Article != null);
        var button = article.View.FindViewById<Button>(Resource.Id.article_comments_button);

        button.PerformClick();
        var popup = article.ChildFragmentManager.FindFragmentById(Resource.Id.article_comments_popup);
        return $"{article.View.FindViewById<TextView>(Resource.Id.title).Text}: {button.Text} / {popup?.GetType().Name}";
    }

    [Fact]
    public void PodcastSpecialties_ListTheSitesSpecialties_AndOneOpensItsPodcasts()
    {
        var respond = _host.Respond;
        _host.Respond = (request, body) => request.Url.AbsolutePath == "/5/api/specification"
            ? (200, "{\"Specialties\":[{\"Id\":\"9\",\"Title\":\"Knee\"},{\"Id\":\"12\",\"Title\":\"Spine\"}]}")
            : respond(request, body);
        _routes["GET /5/api/podcasts"] = "{\"Total\":0,\"Items\":[]}";
        _requests.Clear();

        var shown = RunScreen(nameof(PodcastSpecialties));

        Assert.Equal("Podcasts: All | Knee | Spine / PodcastDashboardFragment", shown);
        Assert.Equal(("9", "Recent"), Query(_requests.First(x => x.StartsWith("GET /5/api/podcasts?")), "specialty", "order"));
    }

    /// <summary>
    /// The side menu's Podcasts: its specialty rows, then the screen the Knee row's tap opens.
    /// </summary>
    internal static async Task<string> PodcastSpecialties()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowPodcastSpecialtiesList();
        var activity = Instrumentation.Current.Activities.OfType<SelectSpecialtyActivity>().Single();
        var list = Descendants(activity.Window.DecorView).OfType<AndroidX.RecyclerView.Widget.RecyclerView>().Single();
        await WaitFor(() => list.ChildCount == 3);

        var rows = Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).ToList();
        var titles = rows.Select(row => row.FindViewById<TextView>(Resource.Id.title).Text);
        rows[1].PerformClick();
        var opened = Shown<Fragment>();
        if (opened is PodcastDashboardFragment dashboard)
            await WaitFor(() => dashboard.ViewModel.Podcasts.Total.Value == 0);
        return $"{activity.Title}: {string.Join(" | ", titles)} / {opened.GetType().Name}";
    }

    [Fact]
    public void Video_OpenedFromTheVideosDashboard_StartsItsPlayer()
    {
        _routes["GET /5/api/videos"] = "{\"Total\":1,\"Items\":[{\"Id\":\"301\",\"Title\":\"Knee portals\",\"Body\":\"Portals.\",\"ViewsCount\":12}]}";
        _routes["GET /5/api/videos/301"] = "{\"Id\":\"301\",\"Title\":\"Knee portals\",\"Topic\":{\"Id\":\"71\",\"Title\":\"Knee arthroscopy\"},\"Body\":\"Standard portals.\",\"CommentsCount\":0,\"LinkedPolls\":[]," +
            "\"Content\":{\"Link\":\"https://video.example.com/watch/301\",\"EmbeddedUrl\":\"https://video.example.com/embed/301\"}}";
        _routes["GET /5/api/content/Video/301/userattributes"] = "{\"Progress\":0,\"IsTagged\":false}";
        _requests.Clear();

        var shown = RunScreen(nameof(VideoPlayer));

        Assert.Equal("Knee portals / Knee portals: Standard portals. / https://video.example.com/embed/301?autoplay=1", shown);
        Assert.Equal(("9", "Recent"), Query(_requests.First(x => x.StartsWith("GET /5/api/videos?")), "speciality", "order"));
        Assert.Contains(_requests, x => x.StartsWith("GET /5/api/videos/301?"));
    }

    /// <summary>
    /// The videos dashboard opened as the video specialities open it, its card's title, then the
    /// video screen the card's tap opens, once loaded: its title, text and its player's page, on the
    /// device's main thread, so the list's rows are read between the app's updates of them.
    /// </summary>
    internal static Task<string> VideoPlayer() => OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowVideoDashboard(new ObjectLink("9", "Knee"));
        var dashboard = Instrumentation.Current.Activities.OfType<VideoDashboardActivity>().Single();
        var list = dashboard.FindViewById<ListView>(Resource.Id.dashboard_list);
        View card = null;
        await WaitFor(() => (card = ListRows(list).FirstOrDefault(x => x.FindViewById(Resource.Id.video_title) != null)) != null);
        var title = card.FindViewById<TextView>(Resource.Id.video_title).Text;

        card.PerformClick();
        var video = Shown<VideoFragment>();
        var player = video.View.FindViewById<WebView>(Resource.Id.video_player);
        // The player is given the video once the screen hears of it (the load's last step).
        await WaitFor(() => player.Url != null);

        return $"{title} / {video.NavigationItem.Title}: {video.View.FindViewById<TextView>(Resource.Id.video_body).Text} / {player.Url}";
    });

    [Fact]
    public void Video_CommentsPopup_OpensAndCloses()
    {
        _routes["GET /5/api/videos/301"] = "{\"Id\":\"301\",\"Title\":\"Knee portals\",\"Body\":\"Standard portals.\",\"CommentsCount\":0,\"LinkedPolls\":[]," +
            "\"Content\":{\"Link\":\"https://video.example.com/watch/301\",\"EmbeddedUrl\":\"https://video.example.com/embed/301\"}}";
        _routes["GET /5/api/content/Video/301/userattributes"] = "{\"Progress\":0,\"IsTagged\":false}";
        _routes["GET /5/api/comments/range"] = "{\"Comments\":[],\"Total\":0}";

        var shown = RunScreen(nameof(VideoComments));

        Assert.Equal("CommentsPopupFragment / closed True", shown);
    }

    /// <summary>
    /// A video's Comments, then the pop-up's close, on the device's main thread: the close hands
    /// back to the video screen before the pop-up goes.
    /// </summary>
    internal static Task<string> VideoComments() => OnMainThread(async () =>
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowVideo(new ObjectLink("301", "Knee portals"));
        var video = Shown<VideoFragment>();
        await WaitFor(() => video.ViewModel.Video != null);

        video.View.FindViewById<Button>(Resource.Id.video_comments_button).PerformClick();
        Fragment popup = null;
        await WaitFor(() => (popup = video.ChildFragmentManager.FindFragmentById(Resource.Id.video_comments_popup)) != null);
        popup.View.FindViewById(Resource.Id.button_close).PerformClick();
        await WaitFor(() => video.ChildFragmentManager.FindFragmentById(Resource.Id.video_comments_popup) == null);

        return $"{popup.GetType().Name} / closed {video.ChildFragmentManager.FindFragmentById(Resource.Id.video_comments_popup) == null}";
    });

    /// <summary>
    /// A scenario on the device's main thread, as examples/Start runs the app: this thread runs the
    /// main looper's queue, where the app's posted work and awaits go, until the scenario ends.
    /// </summary>
    internal static Task<string> OnMainThread(Func<Task<string>> scenario)
    {
        Android.OS.Looper.PrepareMainLooper();
        // The app's UI work runs on this looper, as the start's does (the app was made off it).
        ((Nornetix.Core.BusinessLogic.App.SchedulersImpl)Nornetix.Core.BusinessLogic.App.Schedulers).UI =
            new System.Reactive.Concurrency.SynchronizationContextScheduler(SynchronizationContext.Current);
        var shown = new TaskCompletionSource<string>();
        new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(async () =>
        {
            try
            {
                shown.SetResult(await scenario());
            }
            catch (Exception e)
            {
                shown.SetException(e);
            }
            Android.OS.Looper.MainLooper.Quit();
        });
        Android.OS.Looper.Loop();
        return shown.Task;
    }

    [Fact]
    public void Podcast_OpenedFromThePodcastsDashboard_PlaysThroughTheMediaPlayer_AndReportsThePlay_ItsTimePlayedMovingWhileItPlays()
    {
        _routes["GET /5/api/podcasts"] = "{\"Total\":1,\"Items\":[{\"Id\":\"401\",\"Title\":\"Cuff repair\",\"Duration\":1820,\"AssetUrl\":\"https://media.example.com/401.mp3\",\"ArtworkUrl\":\"\",\"Rating\":{\"Score\":4}}]}";
        _routes["GET /5/api/podcasts/401"] = "{\"Id\":\"401\",\"Title\":\"Cuff repair\",\"Description\":\"Timing of repair.\",\"Duration\":1820,\"AssetUrl\":\"https://media.example.com/401.mp3\",\"ArtworkUrl\":\"\",\"Rating\":{\"Score\":4,\"VotesCount\":2}}";
        _routes["GET /5/api/content/Podcast/401/userattributes"] = "{\"Progress\":0,\"IsTagged\":false}";
        _routes["GET /5/api/comments/range"] = "{\"Comments\":[],\"Total\":0}";
        _requests.Clear();

        var shown = RunScreen(nameof(PodcastPlayer));

        Assert.Equal("Cuff repair 30:20 / Cuff repair: Timing of repair. Listen / Pause / played True, held on pause True", shown);
        Assert.Equal(("9", "Recent"), Query(_requests.First(x => x.StartsWith("GET /5/api/podcasts?")), "specialty", "order"));
        Assert.Contains(_requests, x => x.StartsWith("POST /5/api/podcasts/401/plays"));
    }

    /// <summary>
    /// The podcasts dashboard opened as the podcast specialties open it, its row, then the episode
    /// screen the row's tap opens, its play button before and after a tap, and the media player's
    /// time played while it plays and once paused (the screen shows it once the media tells its
    /// length, which a player that decodes nothing never learns).
    /// </summary>
    internal static async Task<string> PodcastPlayer()
    {
        await SignInToSite();
        // The media player connects to the playback service on its first use; registered here, with
        // no synchronization context, its controller tells the session's changes as they are made.
        var player = ObjectFactory.Instance.Get<IMediaPlayer>();
        // The player posts its time ticks to the device's main thread, with its synchronization
        // context.
        SynchronizationContext.SetSynchronizationContext(new MainThread());
        ObjectFactory.Instance.Get<INavigationService>().ShowPodcastDashboard(new ObjectLink("9", "Knee"));
        var dashboard = Shown<PodcastDashboardFragment>();
        var list = dashboard.View.FindViewById<ListView>(Resource.Id.podcast_list);
        await WaitFor(() => list.Adapter.Count == 1);
        var row = ListRows(list).Single();
        var shownRow = $"{row.FindViewById<TextView>(Resource.Id.podcast_title).Text} {row.FindViewById<TextView>(Resource.Id.podcast_duration).Text}";

        list.PerformItemClick(row, 0, 0);
        var podcast = Shown<PodcastFragment>();
        var description = podcast.View.FindViewById<TextView>(Resource.Id.podcast_description);
        // The description shows once the episode and its playback are set (the load's last step).
        await WaitFor(() => !string.IsNullOrEmpty(description.Text));
        var play = podcast.View.FindViewById<Button>(Resource.Id.podcast_play_button);
        var before = play.Text;

        play.PerformClick();
        await WaitFor(() => podcast.ViewModel.Playback.Playing);
        var after = play.Text;
        // The time played as a subscriber to the player's time hears it first.
        double Played()
        {
            double time = 0;
            player.TimeInfo.Take(1).Subscribe(x => time = x.CurrentTime);
            return time;
        }
        await WaitFor(() => Played() >= 1);
        var played = Played() >= 1;
        play.PerformClick();
        await WaitFor(() => !podcast.ViewModel.Playback.Playing);
        var paused = Played();
        // The play is reported to the server without being awaited; its request goes out before
        // the process ends.
        await Task.Delay(1500);

        return $"{shownRow} / {podcast.NavigationItem.Title}: {description.Text} {before} / {after} / played {played}, held on pause {Played() == paused}";
    }

    /// <summary>
    /// The device's main thread as the app's callbacks see it: what is posted to it runs on the pool
    /// with this context current.
    /// </summary>
    private sealed class MainThread : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) =>
            ThreadPool.QueueUserWorkItem(_ =>
            {
                SetSynchronizationContext(this);
                d(state);
            });
    }

    [Fact]
    public void TaggedContent_ListsTheTaggedItemsOfAKind_AndSavingAnUntagRemovesTheTag()
    {
        _routes["GET /5/api/taggedcontent/Video"] = "{\"Total\":2,\"Items\":[" +
            "{\"ContentId\":\"video-301\",\"VisibleId\":\"301\",\"ContentTitle\":\"Knee portals\",\"Parent\":{\"Id\":\"71\",\"Title\":\"Knee arthroscopy\"}}," +
            "{\"ContentId\":\"video-302\",\"VisibleId\":\"302\",\"ContentTitle\":\"Ankle approach\"}]}";
        _requests.Clear();

        var shown = RunScreen(nameof(TaggedItems));

        Assert.Equal("ID Title / Topic 2: 301 Knee portals Knee arthroscopy True | 302 Ankle approach  True", shown);
        Assert.Contains(_requests, x => x.StartsWith("DELETE /5/api/taggedcontent/Video/302?"));
        Assert.DoesNotContain(_requests, x => x.StartsWith("DELETE /5/api/taggedcontent/Video/301"));
    }

    /// <summary>
    /// The tagged videos opened as the tagged content menu opens them: the headers, count and rows,
    /// then the second row's tag taken off and Save pressed.
    /// </summary>
    internal static async Task<string> TaggedItems()
    {
        await SignInToSite();
        ObjectFactory.Instance.Get<INavigationService>().ShowTaggedItems(ItemType.Video, "Videos");
        var fragment = Shown<TaggentContentDashboardFragment>();
        var view = fragment.View;
        var list = view.FindViewById<ListView>(Resource.Id.taggedContent_list);
        // The count follows the page's total, which comes with its rows.
        await WaitFor(() => list.Adapter.Count == 2 && view.FindViewById<TextView>(Resource.Id.taggedContent_count).Text == "2");

        var rows = ListRows(list).ToList();
        var shown = $"{view.FindViewById<TextView>(Resource.Id.taggedContent_id_header).Text} {view.FindViewById<TextView>(Resource.Id.taggedContent_title_header).Text} " +
            $"{view.FindViewById<TextView>(Resource.Id.taggedContent_count).Text}: " +
            string.Join(" | ", rows.Select(row => string.Join(" ",
                row.FindViewById<TextView>(Resource.Id.taggedContent_item_id).Text,
                row.FindViewById<TextView>(Resource.Id.taggedContent_item_title).Text,
                row.FindViewById<TextView>(Resource.Id.taggedContent_item_parent).Text,
                row.FindViewById<CheckBox>(Resource.Id.taggedContent_item_tag).Checked)));

        rows[1].FindViewById<CheckBox>(Resource.Id.taggedContent_item_tag).PerformClick();
        view.FindViewById<Button>(Resource.Id.taggedContent_save_button).PerformClick();
        await WaitFor(() => !fragment.ViewModel.SaveChanges.IsRunning.Value && !fragment.ViewModel.Items.LoadMore.IsRunning.Value);
        return shown;
    }
}
