/*
 * Tests the comment thread, keyword search, note sets, article notes and topic maps, mostly
 * against the shared AppHost server, whose Respond handler each test replaces. The comment-thread
 * tests build a CommentThreadFactory from the host's API and a mix of stubs and real pieces, drive
 * the thread through its Warmup and loader items, and snapshot its items with Describe. The search
 * tests send through a DispatchProxy recorder, so assertions read exactly what reached the
 * service. ArticleNotes and TopicSpecialties are scenarios that ChildProcess.Run starts by name in
 * a fresh process, either with the host URL as a setting or without network.
 */
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reflection;
using System.Web;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.ArticleNotes.Models;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Media;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.Notes;
using Nornetix.Core.Presentation.Podcasts;
using Nornetix.Core.Presentation.Search.KeywordSearch;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Strategies;
using Xunit;
using static Nornetix.Core.Presentation.Comments.Threads.CommentThread;
using Nothing = Nornetix.Tests.CompositionRootTests.Nothing;

namespace Nornetix.Tests;

/// <summary>
/// 008's content screens: a comment thread's pages and replies as CommentThreadFactory builds it
/// against a server on 127.0.0.1, what keyword search sends for the filters a user chose, how
/// a note set splits notes from highlights, which of an article's notes show by their highlight
/// range, and the topics' switch to the stored map without network.
/// </summary>
[Collection("App")]
public class ContentScreensTests
{
    /// <summary>
    /// Shared across the App collection, so every test below overwrites its Respond handler before
    /// making requests.
    /// </summary>
    private readonly AppHost _host;

    public ContentScreensTests(AppHost host)
    {
        _host = host;
        // Each test starts signed out with the host's Seen collection emptied, so one test's
        // session and requests cannot leak into the next.
        App.Session.Logout().Wait();
        _host.Seen.Clear();
    }

    [Fact]
    public async Task CommentThread_PagesAfterTheLastVisibleComment_PlacesRepliesUnderTheirParent_StopsOnAnEmptyPage()
    {
        // Filled from the server's request handler, which may run off the test thread, hence the
        // lock when adding.
        var queries = new List<string>();
        _host.Respond = (request, body) =>
        {
            if (request.Url.AbsolutePath == "/token")
                return (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}");
            if (request.Url.AbsolutePath == "/2/api/users/u7")
                return (200, "{\"Id\":\"u7\",\"FirstName\":\"Ann\"}");
            var query = HttpUtility.ParseQueryString(request.Url.Query);
            // Records only the comment-page requests, because the token and user paths return
            // before this point.
            lock (queries) queries.Add($"below={query["below"]} take={query["take"]} depth={query["depth"]}");
            // A missing below parameter marks the first page; below=c2 is the second request;
            // anything else gets an empty page whose Total of 99 must not replace the count.
            return (query["below"] ?? "") switch
            {
                // c1 has a reply, whose reply in turn has replies of its own beyond the shown depth.
                "" => (200, Page(3, ("c1", null, 2), ("r1", "c1", 1), ("rr1", "r1", 4), ("c2", null, 0))),
                // An older reply to c1 comes with the second page, and c2 again; a later total is ignored.
                "c2" => (200, Page(99, ("c2", null, 0), ("r2", "c1", 0), ("c3", null, 0))),
                _ => (200, Page(99)),
            };
        };
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });
        // Topic 7 is both the source and the destination; the CompositeDisposable is not disposed
        // within this test.
        var thread = NewThreadFactory().CreateFor(
            new Source(new ContentLink { Id = "7", Type = ItemType.Topic }),
            new CommentThreadDestination(new ContentLink { Id = "7", Type = ItemType.Topic }),
            new ICommentThreadFactory.ThreadOptions(),
            new CompositeDisposable());

        thread.Warmup();
        // Waits for c2 at level 1 as the sign that the first page has been laid out, since the
        // page arrives on another thread.
        await PresentationFoundationTests.WaitFor(() => Describe(thread).Contains("c2 1"));

        // rr1 reports 4 descendants at the deepest requested level, so a subthread item at level 4
        // stands for them rather than real comments; c2 has none and is followed by the loader.
        Assert.Equal(new[] { "c1 1", "r1 2", "rr1 3", "subthread 4", "c2 1", "loader 1" }, Describe(thread));
        // The Total of 3 is taken from the first page.
        Assert.Equal(3, thread.Total.Count);

        ((LoaderItem)thread.Items.Last()).Load();
        // The loader's Load asks for the page below the last visible comment, which is c2 and not
        // the subthread.
        await PresentationFoundationTests.WaitFor(() => Describe(thread).Contains("c3 1"));

        // r2 goes under its parent c1 after c1's existing branch, the repeated c2 is not shown
        // twice, and c3 is added at the end with a new loader.
        Assert.Equal(new[] { "c1 1", "r1 2", "rr1 3", "subthread 4", "r2 2", "c2 1", "c3 1", "loader 1" }, Describe(thread));
        // The second page's Total of 99 does not replace the count.
        Assert.Equal(3, thread.Total.Count);

        ((LoaderItem)thread.Items.Last()).Load();
        // The third request gets an empty page, which removes the loader instead of replacing it.
        await PresentationFoundationTests.WaitFor(() => !(thread.Items.Last() is LoaderItem));

        Assert.Equal(new[] { "c1 1", "r1 2", "rr1 3", "subthread 4", "r2 2", "c2 1", "c3 1" }, Describe(thread));
        // The first page asks three levels deep; each next page starts below the last visible comment.
        Assert.Equal(new[] { "below= take=20 depth=3", "below=c2 take=20 depth=3", "below=c3 take=20 depth=3" }, queries);
    }

    [Fact]
    public async Task CommentThread_EmptyFirstPage_ShowsNoCommentsInsteadOfALoader()
    {
        // Every comment request gets an empty page with a Total of 0.
        _host.Respond = (request, body) => request.Url.AbsolutePath switch
        {
            "/token" => (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}"),
            "/2/api/users/u7" => (200, "{\"Id\":\"u7\",\"FirstName\":\"Ann\"}"),
            _ => (200, Page(0)),
        };
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });
        var thread = NewThreadFactory().CreateFor(
            new Source(new ContentLink { Id = "8", Type = ItemType.Topic }),
            new CommentThreadDestination(new ContentLink { Id = "8", Type = ItemType.Topic }),
            new ICommentThreadFactory.ThreadOptions(),
            new CompositeDisposable());

        thread.Warmup();
        await PresentationFoundationTests.WaitFor(() => thread.Items.FirstOrDefault() is NoCommentsItem);

        // With nothing on the first page, a single NoCommentsItem takes the loader's place.
        Assert.IsType<NoCommentsItem>(Assert.Single(thread.Items));
        Assert.Equal(0, thread.Total.Count);
    }

    /// <summary>
    /// The keyword search screen on "acl", its search parameters and the strategy that sends them to a recorder.
    /// </summary>
    private static (SearchRecorder Search, Nornetix.Core.Presentation.Search.KeywordSearch.Models.KeywordSearchParameters Parameters, SearchWithCustomFilterStrategy Strategy) KeywordSearchOfAcl()
    {
        // The recorder is cast through object because DispatchProxy.Create returns the interface
        // type, and the proxy is both that interface and a SearchRecorder.
        var search = SearchRecorder.Create();
        var screen = new KeywordSearchViewModel((ISearchService)(object)search,
            (INavigationService)Nothing.For(typeof(INavigationService)),
            (IMediaPlayer)Nothing.For(typeof(IMediaPlayer)),
            (IPodcastPlaybackContext)Nothing.For(typeof(IPodcastPlaybackContext)));
        screen.Initialize(new KeywordSearchViewModel.Params { SearchQuery = "acl" });
        var parameters = screen.SearchPanel.SearchParameters;
        // The strategy uses the same recorder as the screen, so its calls end up in search.Sent.
        var strategy = new SearchWithCustomFilterStrategy((ISearchService)(object)search);
        return (search, parameters, strategy);
    }

    [Fact]
    public async Task KeywordSearch_SendsOnlyAppliedFilters_AndTheChosenEventsTypeWithItsMergedType()
    {
        var (search, parameters, strategy) = KeywordSearchOfAcl();
        var filters = parameters.CustomFilterParameters;

        // These two filters are applied together by the next call.
        filters.ChangeSubspecialtyFilter("Knee & Sports");
        filters.ChangeMasteryFilter(40);
        filters.ApplySelectedFilters();
        // Chosen after applying: not sent until applied.
        filters.ChangeTierFilter("Peak");
        // The server counts events (50) and event connections (60) apart; the screen shows them as one.
        parameters.SetContentFilterParameters(new Dictionary<int, long> { [1] = 4, [50] = 3, [60] = 2, [99] = 1 });
        var types = parameters.ContentFilterParameters.SearchContentTypes;
        // All sums every count, including the 1 for type 99, which gets no row of its own: 4 + 3 +
        // 2 + 1 = 10. Events shows 3 + 2 = 5.
        Assert.Equal(new[] { "All 10", "Topics 4", "Events 5" }, types.Select(t => $"{t.ContentName} {t.NumberOfItems}"));
        var picker = new Nornetix.Core.Presentation.Search.KeywordSearch.Models.SelectContentFilterViewModel(types, new CompositeDisposable());
        // Picks the merged Events row, which makes the strategy send both underlying type ids.
        picker.Init(picker.DataSource.Items.Single(i => i.Origin.TypeId == (int)ItemType.Event));

        // Take is the page size passed to the strategy.
        await strategy.GetResults(parameters, new TakeOptions { Take = 8 }, CancellationToken.None);

        var (query, custom, contentType) = search.Sent.Single();
        Assert.Equal("acl", query);
        // Only the applied filters are sent, in the order they were set. The tier chosen after
        // applying is missing, and the exact key and value of the subspecialty choice are fixed
        // here.
        Assert.Equal(new[] { "s=225", "mastery=40" }, custom.Select(p => $"{p.Key}={string.Join(",", p.Value)}"));
        // The content type goes as a comma-joined list of both type ids.
        Assert.Equal($"{(int)ItemType.Event},{(int)ItemType.EventsConnection}", contentType);
    }

    [Fact]
    public async Task KeywordSearch_ADateRangeOfOneDay_SendsThatDayAsBothStartAndEnd()
    {
        var (search, parameters, strategy) = KeywordSearchOfAcl();
        var filters = parameters.CustomFilterParameters;
        var day = new DateTime(2026, 12, 14);

        // The same day is passed as both start and end.
        filters.ChangeDataRangeFilter(day, day);
        filters.ApplySelectedFilters();
        await strategy.GetResults(parameters, new TakeOptions { Take = 8 }, CancellationToken.None);

        var (_, custom, _) = search.Sent.Single();
        // Both bounds go out formatted with ToShortDateString, so the expected strings follow the
        // current culture.
        Assert.Equal(new[] { $"fdate={day.ToShortDateString()}", $"tdate={day.ToShortDateString()}" }, custom.Select(p => $"{p.Key}={string.Join(",", p.Value)}"));
    }

    [Fact]
    public async Task KeywordSearch_UntaggedChosen_SendsTaggedFalse()
    {
        var (search, parameters, strategy) = KeywordSearchOfAcl();

        parameters.CustomFilterParameters.ChangeTaggedFilter(false);
        parameters.CustomFilterParameters.ApplySelectedFilters();
        await strategy.GetResults(parameters, new TakeOptions { Take = 8 }, CancellationToken.None);

        var (_, custom, _) = search.Sent.Single();
        // An explicit false is sent instead of being dropped, using bool's capitalised ToString.
        Assert.Equal(new[] { "tagged=False" }, custom.Select(p => $"{p.Key}={string.Join(",", p.Value)}"));
    }

    [Fact]
    public void NotesSet_SplitsNotesFromHighlights_ANoteWithoutIsNoteCountsAsAHighlight()
    {
        var set = new NotesCollection((NotesCollection.IEngine)Nothing.For(typeof(NotesCollection.IEngine)),
            (ILifecyle)Nothing.For(typeof(ILifecyle)), (IAlertPresenter)Nothing.For(typeof(IAlertPresenter)),
            (IRemoteDocuments)Nothing.For(typeof(IRemoteDocuments)));
        // Wraps a bare ArticleNote with only its id and IsNote set.
        NoteContainer Note(int id, bool? isNote) => new ArticleNoteContainer(new ArticleNote { NoteId = id, IsNote = isNote });

        set.Set(new[] { Note(1, true), Note(2, null), Note(3, false), Note(4, true) });

        Assert.Equal(new[] { 1, 2, 3, 4 }, set.All.Select(n => n.Note.NoteId));
        Assert.Equal(new[] { 1, 4 }, set.Notes.Select(n => n.Note.NoteId));
        // Only IsNote == true counts as a note, so both null and false fall into highlights while
        // All keeps the input order.
        Assert.Equal(new[] { 2, 3 }, set.Highlights.Select(n => n.Note.NoteId));
        Assert.Equal((2, 2), (set.Count.NumberOfNotes, set.Count.NumberOfHighlight));
    }

    [Fact]
    public void ArticleNotes_ShowOnlyThoseWithAMobileRange_OrderedByWhereTheRangeStarts_KeepingRangeAndText()
    {
        // Answers only the sign-in, site, membership, article and user-attribute paths that
        // loading the article needs. Anything else gets a 404, which makes the child's throwing
        // Load fail the run.
        _host.Respond = (request, body) => request.Url.AbsolutePath switch
        {
            "/token" => (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}"),
            "/2/api/users/u7" => (200, "{\"Id\":\"u7\",\"FirstName\":\"Ann\"}"),
            "/5/api/specification" => (200, "{\"Specialties\":[]}"),
            "/5/api/membership" => (200, "{\"Permissions\":[]}"),
            "/api/articles/31" => (200, """
                {"Id":"31","Title":"ACL repair","PMID":"123","Specialty":{"Id":"k","Title":"Knee"},"Topic":{"Id":"t","Title":"ACL"},
                 "CommentsLink":{"Href":"http://127.0.0.1/c","Meta":{"Count":2}},
                 "ArticleNotes":[
                  {"PostNoteId":1,"IsNote":false,"StartPosition":400,"EndPosition":412,"MobileStartPosition":40,"MobileEndPosition":52,"HighlightText":"tear"},
                  {"PostNoteId":2,"IsNote":true,"StartPosition":90,"EndPosition":99,"MobileEndPosition":9,"HighlightText":"web only"},
                  {"PostNoteId":3,"IsNote":true,"StartPosition":50,"EndPosition":63,"MobileStartPosition":5,"MobileEndPosition":18,"HighlightText":"graft","Text":"check"},
                  {"PostNoteId":4,"IsNote":false,"MobileStartPosition":60,"HighlightText":"no end"}]}
                """),
            var path when path.EndsWith("/userattributes") => (200, "{\"Progress\":20}"),
            _ => (404, ""),
        };

        // The app's host setting points it at the local server, so the tenant's URLs reach it too.
        var shown = ChildProcess.Run(typeof(ContentScreensTests), nameof(ArticleNotes), network: true,
            new Dictionary<string, string> { ["BaseUrl"] = _host.BaseUrl });

        // Note 2 has no mobile start and note 4 no mobile end, so both are dropped. Note 3 (mobile
        // start 5) comes before note 1 (mobile start 40), and only note 3 carries a path in the
        // output.
        Assert.Equal("3 5-18 50-63 graft (Knee/ACL/PMID: 123) | 1 40-52 400-412 tear", shown);
    }

    [Fact]
    public async Task TopicSpecialties_OnlineUseTheLiveMap_WithoutNetworkTheStoredOne_OrTheLiveOneWhenNoneIsStored()
    {
        // This machine has a network; the child runs where it has none.
        Assert.Equal("GetTopicMap: Live | GetTopicMap: Live", await TopicSpecialties());

        // In the child, a stored map means GetTopicMap is never called. An empty stored map falls
        // back to the live one, so both methods appear in the call list.
        Assert.Equal("GetOfflineTopicFullMap: Stored | GetOfflineTopicFullMap,GetTopicMap: Live",
            ChildProcess.Run(typeof(ContentScreensTests), nameof(TopicSpecialties), network: false));
    }

    [Fact]
    public async Task OfflineTopicMap_StoredAgainForTheSite_IsWhatTheNextReadGives()
    {
        _host.Respond = (request, body) => request.Url.AbsolutePath switch
        {
            "/token" => (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}"),
            "/2/api/users/u7" => (200, "{\"Id\":\"u7\",\"FirstName\":\"Ann\"}"),
            "/5/api/specification" => (200, "{\"Specialties\":[]}"),
            "/5/api/membership" => (200, "{\"Permissions\":[]}"),
            _ => (404, ""),
        };
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });
        // The site is 5, the same one the offline map is stored under below.
        await App.Session.SetSite("5");
        // Passes null as the first dependency, so only the API and cache manager are used by the
        // calls below.
        var topics = new TopicsService(null, _host.Get<IApiService>(), _host.Get<Nornetix.Core.BusinessLogic.Cache.IApplicationCacheManager>());
        TopicMap Map(string specialty) => new TopicMap(new List<SpecialityEntry> { new SpecialityEntry("9", specialty, new List<SectionEntry>()) });

        // A pack unpacked, its map read, then a newer pack unpacked.
        topics.SetOfflineTopicFullMap(Map("Knee"), "5");
        // The read in between must not leave the Knee map as what later reads return.
        await topics.GetOfflineTopicFullMap("5");
        topics.SetOfflineTopicFullMap(Map("Shoulder"), "5");

        // The newer pack's map is what the next read returns.
        Assert.Equal("Shoulder", (await topics.GetOfflineTopicFullMap("5")).Specialities.Single().Title);
    }

    /// <summary>
    /// Signed in to site 5, an article screen as the app builds it, loaded: its notes' ranges.
    /// </summary>
    internal static async Task<string> ArticleNotes()
    {
        // Runs inside the child process, after its MainApplication has started, against the server
        // named by the BaseUrl setting.
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });
        await App.Session.SetSite("5");
        var article = ViewModelFactory.Instance.Create<ArticleViewModel>(new ArticleViewModel.Params { Id = "31", Title = "ACL repair" });

        // throwOnError makes a failed load end the child with an exception instead of printing a
        // result.
        await article.Load.Run(throwOnError: true);

        // Each note is printed as its id, mobile range, web range and highlight text. The note's
        // path is added in parentheses when it has one, and notes are joined with " | ".
        return string.Join(" | ", article.NoteSet.All.Select(container => (container.Path, Note: (ArticleNote)container.Note)).Select(x =>
            $"{x.Note.NoteId} {x.Note.MobileStartPosition}-{x.Note.MobileEndPosition} {x.Note.StartPosition}-{x.Note.EndPosition} {x.Note.HighlightText}" +
            (x.Path == null ? "" : $" ({x.Path.SubSpeciality?.Title}/{x.Path.Topic}/{x.Path.SpecificPath})")));
    }

    /// <summary>
    /// The topics' specialty list, loaded with a map stored for offline use and with none stored.
    /// </summary>
    internal static async Task<string> TopicSpecialties()
    {
        var shown = new List<string>();
        // One pass with a stored specialty and one with no stored map. Each pass uses a fresh
        // recorder, so its Calls list shows only that load's requests.
        foreach (var stored in new[] { "Stored", null })
        {
            var topics = TopicsRecorder.Create(stored);
            var screen = new Nornetix.Core.Presentation.Topics.SelectSpecialityViewModel((ITopicsService)(object)topics,
                (INavigationService)Nothing.For(typeof(INavigationService)), (IPassPeakService)Nothing.For(typeof(IPassPeakService)));
            await screen.Load.Run(throwOnError: true);
            // Each pass records the called method names, then a colon and the specialty titles the
            // screen shows, for example "GetTopicMap: Live".
            shown.Add($"{string.Join(",", topics.Calls)}: {string.Join(",", screen.Specialities.Select(x => x.Title))}");
        }

        return string.Join(" | ", shown);
    }

    /// <summary>
    /// Puts together a real factory on the host's API and a fresh TenantProvider. Navigation,
    /// toasts, documents, the main thread and the logged-in user are stubbed, uploads are disabled,
    /// and UI updates run immediately.
    /// </summary>
    private CommentThreadFactory NewThreadFactory()
    {
        var api = _host.Get<IApiService>();
        var tenants = new TenantProvider();
        var navigation = (INavigationService)Nothing.For(typeof(INavigationService));
        var mainThread = (IMainThread)Nothing.For(typeof(IMainThread));
        return new CommentThreadFactory(
            navigation,
            new ContentRates(api),
            (IToasts)Nothing.For(typeof(IToasts)),
            new ImmediateSchedulers(),
            new CommentThreadEngineFactory(tenants, api, new CommentPostingChannel(), new DisabledFileUploadService()),
            new MessageItemFactory(navigation, (IRemoteDocuments)Nothing.For(typeof(IRemoteDocuments)), api, tenants,
                mainThread, new CommentsPollFactory(api, tenants, mainThread)),
            tenants,
            (ILoggedInUser)Nothing.For(typeof(ILoggedInUser)));
    }

    /// <summary>
    /// Builds the comments-range JSON: Page(0) gives {"Total":0,"Comments":[]}. Each tuple becomes
    /// one comment with a quoted or null ParentId, its DescendantCount and a fixed rating.
    /// </summary>
    private static string Page(int total, params (string Id, string Parent, int Replies)[] comments) =>
        "{\"Total\":" + total + ",\"Comments\":[" + string.Join(",", comments.Select(c =>
            $"{{\"Id\":\"{c.Id}\",\"ParentId\":{(c.Parent == null ? "null" : $"\"{c.Parent}\"")},\"DescendantCount\":{c.Replies}," +
            "\"Rating\":{\"Value\":{\"Score\":4,\"VotesCount\":1}}}")) + "]}";

    // The items change on the thread a page comes in on (the UI scheduler runs at once there): a
    // copy taken while they change is taken again.
    private static string[] Describe(CommentThread thread)
    {
        // ToArray can throw while the list is changing on another thread; the catch below takes
        // the copy again.
        try
        {
            return thread.Items.ToArray().Select(i => i switch
            {
                CommentItem c => $"{c.Id} {c.Level}",
                SubthreadItem s => $"subthread {s.Level}",
                LoaderItem l => $"loader {l.Level}",
                _ => i.GetType().Name,
            }).ToArray();
        }
        catch (Exception e) when (e is ArgumentException or NullReferenceException)
        {
            // Retries until a copy succeeds; nothing limits the number of attempts.
            return Describe(thread);
        }
    }


    /// <summary>
    /// A thread source at a path of the local server.
    /// </summary>
    private sealed record Source(ContentLink Parent) : ICommentThreadSource
    {
        /// <summary>
        /// A path relative to the API base with the parent's id and its Type as the enum prints it,
        /// such as id=7&amp;type=Topic.
        /// </summary>
        public string Url => $"5/api/comments/range?id={Parent.Id}&type={Parent.Type}";
    }

    /// <summary>
    /// The screen's list updates run where they are scheduled.
    /// </summary>
    private sealed class ImmediateSchedulers : ISchedulersProvider
    {
        /// <summary>
        /// The UI scheduler is immediate, so updates run on whatever thread a page arrives on;
        /// background work goes to the task pool.
        /// </summary>
        public ISchedulers Schedulers { get; } = new App.SchedulersImpl { UI = ImmediateScheduler.Instance, Background = TaskPoolScheduler.Default };
    }

    /// <summary>
    /// Topic maps: the live one holds specialty "Live"; the stored one the given specialty, or none.
    /// </summary>
    public class TopicsRecorder : DispatchProxy
    {
        /// <summary>
        /// Set after Create, because DispatchProxy builds the instance itself through the
        /// parameterless constructor.
        /// </summary>
        private string _stored;

        public List<string> Calls { get; } = new();

        public static TopicsRecorder Create(string stored)
        {
            var recorder = (TopicsRecorder)(object)DispatchProxy.Create<ITopicsService, TopicsRecorder>();
            recorder._stored = stored;
            return recorder;
        }

        /// <summary>
        /// Every call is recorded by name and answered with a completed Task holding a TopicMap.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Calls.Add(targetMethod.Name);
            // GetTopicMap is the live map; any other method answers with the stored title, or an
            // empty map when it is null.
            var title = targetMethod.Name == nameof(ITopicsService.GetTopicMap) ? "Live" : _stored;
            return Task.FromResult(new TopicMap(title == null ? new() : new() { new SpecialityEntry("1", title, new()) }));
        }
    }

    /// <summary>
    /// Records what the search screen sends and answers with an empty result.
    /// </summary>
    public class SearchRecorder : DispatchProxy
    {
        public List<(string Query, Dictionary<string, List<string>> Custom, string ContentType)> Sent { get; } = new();

        public static SearchRecorder Create() => (SearchRecorder)(object)DispatchProxy.Create<ISearchService, SearchRecorder>();

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            // Reads arguments 1 to 3 as the query, the custom filters and the content type;
            // argument 0 is not recorded.
            Sent.Add(((string)args[1], (Dictionary<string, List<string>>)args[2], (string)args[3]));
            // Every call gets an empty KeywordSearchResult, whatever method was called.
            return Task.FromResult(new KeywordSearchResult());
        }
    }
}
