/*
 * Declares the single object through which callers reach each resource group of the API client:
 * each read-only property hands out one resource object, so code holding only this interface can
 * reach all of them. Most properties are typed as concrete resource classes. Cases, Comments,
 * LearningSessions and ActivityStatistics are typed as interfaces declared alongside.
 */
namespace Nornetix.Core.Http
{
    using Resources;

    public interface IApiService
    {
        UsersResource Users { get; }

        TenantsResource Tenants { get; }

        MembershipResource Membership { get; }

        TopicMapResource TopicMap { get; }

        TopicsResource Topics { get; }
        
        QuestionsResource Questions { get; }

        QuestionsLookupResource QuestionsLookup { get; }

        TestDefinitionsResource TestDefinitions { get; }

        PassPeakResource PassPeak { get; }

        MonthlyEvaluationsResource MonthlyEvaluations { get; }

        EventsResource Events { get; }

        /// <summary>
        /// Typed as ICasesResource, so any implementation of that interface can stand behind Cases.
        /// </summary>
        ICasesResource Cases { get; }

        VideosResource Videos { get; }

        StudyPlansResource StudyPlans { get; }

        ConferencesResource Conferences { get; }

        GroupsResource Groups { get; }

        ArticlesResource Articles { get; }

        ChartsResource Charts { get; }

        PollsResource Polls { get; }

        DevicesResource Devices { get; }

        MiscResource Misc { get; }

        ICommentsResource Comments { get; }

        UserDashboardResource UserDashboard { get; }

        IPodcastsResource Podcasts { get; }

        ContentRatingResource ContentRating { get; }

        CardsResource Cards { get; }

        SponsorsResource Sponsors { get; }

        ILearningSessionsResource LearningSessions { get; }

        IMessagesResource Messages { get; }

        IActivityStatisticsResource ActivityStatistics { get; }

        IPassAnalyticsResource PassAnalytics { get; }

        IPollOptionDetailsResource PollOptionDetails { get; }

        ImpressionsResource Impressions { get; }
    }
}
