/*
 * Gathers the HTTP resource wrappers for each area of the API behind one object, so callers reach
 * every endpoint through a single IApiService instance. The constructor builds all of the
 * resources at once and hands each one the same IClient, so they all share its connection,
 * authentication and configuration. Most properties are read-only after construction. A few have
 * public setters, so callers can replace those resources with other implementations later.
 */
using Nornetix.Core.Http.Resources;
using Nornetix.Core.HttpServices.Tools;

namespace Nornetix.Core.Http;

public class ApiService : IApiService
{
    /// <summary>
    /// Every resource gets the same client instance, so a change to the client's state is seen by
    /// all of them.
    /// </summary>
    public ApiService(IClient client)
    {
        Users = new UsersResource(client);
        Tenants = new TenantsResource(client);
        Membership = new MembershipResource(client);
        TopicMap = new TopicMapResource(client);
        Topics = new TopicsResource(client);
        Questions = new QuestionsResource(client);
        QuestionsLookup = new QuestionsLookupResource(client);
        TestDefinitions = new TestDefinitionsResource(client);
        PassPeak = new PassPeakResource(client);
        MonthlyEvaluations = new MonthlyEvaluationsResource(client);
        Events = new EventsResource(client);
        Cases = new CasesResource(client);
        Videos = new VideosResource(client);
        StudyPlans = new StudyPlansResource(client);
        Conferences = new ConferencesResource(client);
        Groups = new GroupsResource(client);
        Articles = new ArticlesResource(client);
        Charts = new ChartsResource(client);
        Polls = new PollsResource(client);
        Devices = new DevicesResource(client);
        Misc = new MiscResource(client);
        Comments = new CommentsResource(client);
        UserDashboard = new UserDashboardResource(client);
        Podcasts = new PodcastsResource(client);
        ContentRating = new ContentRatingResource(client);
        Cards = new CardsResource(client);
        Sponsors = new SponsorsResource(client);
        LearningSessions = new LearningSessionsResource(client);
        Messages = new MessagesResource(client);
        ActivityStatistics = new ActivityStatisticsResource(client);
        PassAnalytics = new PassAnalyticsResource(client);
        PollOptionDetails = new PollOptionDetailsResource(client);
        Impressions = new ImpressionsResource(client);
    }

    public UsersResource Users { get; }
    public TenantsResource Tenants { get; }
    public MembershipResource Membership { get; }
    public TopicMapResource TopicMap { get; }
    public TopicsResource Topics { get; }
    public QuestionsResource Questions { get; }
    public QuestionsLookupResource QuestionsLookup { get; }
    public TestDefinitionsResource TestDefinitions { get; }
    public PassPeakResource PassPeak { get; }
    public MonthlyEvaluationsResource MonthlyEvaluations { get; }
    public EventsResource Events { get; }
    /// <summary>
    /// Some properties are typed as interfaces rather than concrete classes, so callers only see
    /// the interface members for these.
    /// </summary>
    public ICasesResource Cases { get; }
    public VideosResource Videos { get; }
    public StudyPlansResource StudyPlans { get; }
    public ConferencesResource Conferences { get; }
    public GroupsResource Groups { get; }
    public ArticlesResource Articles { get; }
    public ChartsResource Charts { get; }
    public PollsResource Polls { get; }
    public DevicesResource Devices { get; }
    public MiscResource Misc { get; }
    /// <summary>
    /// Comments, Podcasts, ContentRating, Cards and Sponsors can be reassigned after construction,
    /// unlike the get-only properties.
    /// </summary>
    public ICommentsResource Comments { get; set; }
    public UserDashboardResource UserDashboard { get; }
    public IPodcastsResource Podcasts { get; set; }
    public ContentRatingResource ContentRating { get; set; }
    public CardsResource Cards { get; set; }
    public SponsorsResource Sponsors { get; set; }
    public ILearningSessionsResource LearningSessions { get; }
    public IMessagesResource Messages { get; }
    public IActivityStatisticsResource ActivityStatistics { get; }
    public IPassAnalyticsResource PassAnalytics { get; }
    public IPollOptionDetailsResource PollOptionDetails { get; }
    public ImpressionsResource Impressions { get; }
}
