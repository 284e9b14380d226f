/*
 * Registers the app's business-logic services, HTTP services, presentation helpers, messengers,
 * app-link handlers and app modules with one SimpleInjector container. Each registration maps an
 * interface, or in a few cases a concrete class, to the class the container builds for it. Most
 * use the singleton lifestyle: the container builds one instance on first resolve and returns that
 * instance for the life of the container. The few registered without a lifestyle get a new
 * instance on every resolve. Configure keeps no state of its own. It must run before anything is
 * resolved, because the container locks its registrations after the first resolve.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.Activity;
using Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesService.Implementation;
using Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesService.Interface;
using Nornetix.Core.BusinessLogic.Cache;
using Nornetix.Core.BusinessLogic.CaseLogs.Interfaces;
using Nornetix.Core.BusinessLogic.CaseLogs.Impl;
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Implementation;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Interface;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsService.Interface;
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemService.Implementation;
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemService.Interface;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.BusinessLogic.Messages.Service.Implementation;
using Nornetix.Core.BusinessLogic.Messages.Service.Interface;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.SkillMaster.Evaluation;
using Nornetix.Core.BusinessLogic.Tickets;
using Nornetix.Core.BusinessLogic.TestMaster;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Implementation;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Interface;
using Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesService.Implementation;
using Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesService.Interface;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.BusinessLogic.Poll;
using Nornetix.Core.BusinessLogic.Videos;
using Nornetix.Core.HttpServices.Services.Cases;
using Nornetix.Core.HttpServices.Services.Videos;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.AppLinks;
using Nornetix.Core.Presentation.AppLinks.Handlers;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.SubspecialtyColorsModels;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Network;
using Nornetix.Core.Presentation.Common.Notifications;
using Nornetix.Core.Presentation.Common.OfflineContent;
using Nornetix.Core.Presentation.Common.PermissionManagerModels;
using Nornetix.Core.Presentation.Common.Preferences;
using Nornetix.Core.Presentation.Common.UserActivity;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Impressions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.Notifications;
using Nornetix.Core.Presentation.OfflineContent;
using Nornetix.Core.Presentation.Podcasts;
using Nornetix.Core.Presentation.Videos.EventLog;
using SimpleInjector;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Toolkit.Mvvm.Messaging;
using NotesAndHighlightsService = Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsService.Implementation.NotesAndHighlightsService;

namespace Nornetix.Inject.Modules
{
    public class CoreModule
    {
        /// <summary>
        /// Only adds registrations and resolves nothing. Dependencies are looked up at resolve
        /// time, so the order of these Register calls does not matter. Each service type may be
        /// registered only once, though: the builder leaves overriding off, so a repeated Register
        /// for the same interface throws.
        /// </summary>
        public static void Configure(Container container)
        {
            //Default-BL
            container.Register<IQBankService, QBankService>(Lifestyle.Singleton);
            container.Register<IQuestionLookupService, QuestionLookupService>(Lifestyle.Singleton);
            container.Register<ITestConstructionService, TestConstructionService>(Lifestyle.Singleton);
            container.Register<IAccountService, AccountService>(Lifestyle.Singleton);
            container.Register<ISecurityTokensRepository, SecurityTokensRepository>(Lifestyle.Singleton);
            container.Register<IGroupTestMasterService, GroupTestMasterService>(Lifestyle.Singleton);
            container.Register<IPersonalTestMasterService, PersonalTestMasterService>(Lifestyle.Singleton);
            container.Register<IGroupsService, GroupsService>(Lifestyle.Singleton);
            container.Register<IPoclService, PoclService>(Lifestyle.Singleton);
            container.Register<ICmeSurveyService, CmeSurveyService>(Lifestyle.Singleton);
            container.Register<ICmeService, CmeService>(Lifestyle.Singleton);
            container.Register<ITopicsService, TopicsService>(Lifestyle.Singleton);
            container.Register<ISearchService, SearchService>(Lifestyle.Singleton);
            container.Register<IPubmedService, PubmedService>(Lifestyle.Singleton);
            container.Register<IEvidenceService, EvidenceService>(Lifestyle.Singleton);
            container.Register<ICommentsService, CommentsService>(Lifestyle.Singleton);
            container.Register<IActivityService, ActivityService>(Lifestyle.Singleton);

            container.Register<ICasesHttpService, CasesHttpService>(Lifestyle.Singleton);
            container.Register<ICasesService, CasesService>(Lifestyle.Singleton);

            container.Register<IPollService, PollService>(Lifestyle.Singleton);
            
            //---------------------------video-section-------------------------------
            container.Register<IVideoHttpService, VideoHttpService>(Lifestyle.Singleton);
            container.Register<IVideoService, VideoService>(Lifestyle.Singleton);
            // No lifestyle argument, so this takes the container's default, transient. Every
            // resolve, and every object that takes the factory as a dependency, gets a fresh
            // instance.
            container.Register<IVideoPlaybackEventLogFactory, VideoPlaybackEventLogFactory>();
            
            //Messages
            container.Register<GalaSoft.MvvmLight.Messaging.IMessenger>(() => Messenger.Default, Lifestyle.Singleton);
            // Same pattern for the Microsoft Toolkit messenger. It is a separate object from the
            // MvvmLight one above, so a message sent through one interface is not delivered to
            // recipients registered on the other.
            container.Register<Microsoft.Toolkit.Mvvm.Messaging.IMessenger>(
                () => WeakReferenceMessenger.Default, Lifestyle.Singleton);

            container.Register<ITracker, Tracker>(Lifestyle.Singleton);
            
            container.Register<ITechniqueGuideService, TechniqueGuideService>(Lifestyle.Singleton);
            
            container.Register<ISkillEvaluationService, SkillEvaluationService>(Lifestyle.Singleton);
            container.Register<ITicketsService, TicketsService>(Lifestyle.Singleton);

            container.Register<ISelfMasteryService, SelfMasteryService>(Lifestyle.Singleton);

            container.Register<IContentService, ContentService>(Lifestyle.Singleton);

            // A delegate registration with no lifestyle is transient, so App.Schedulers is read
            // again on every resolve instead of being cached. New resolves see a later change to
            // that property, while AppSchedulersProvider on the next line is built once.
            container.Register<ISchedulers>(() => App.Schedulers);
            container.Register<ISchedulersProvider, AppSchedulersProvider>(Lifestyle.Singleton);

            // Also re-evaluated on each resolve, so the PassPeak service follows the current
            // App.Session. When App.Session is null the delegate yields null, which SimpleInjector
            // rejects with an ActivationException; TryGet on the object factory turns that into
            // null.
            container.Register<IPassPeakService>(() => App.Session?.PassPeak);

            // Cache
            container.Register<IApplicationCacheManager, RepositoryCacheManager>(Lifestyle.Singleton);

            // Event
            container.Register<IEventsService, EventsService>(Lifestyle.Singleton);
            container.Register<IAttendeesService, AttendeesService>(Lifestyle.Singleton);
            container.Register<IExamsService, ExamsService>(Lifestyle.Singleton);
            
            // Case Logs
            container.Register<ICaseLogsService, CaseLogsService>(Lifestyle.Singleton);
            
            container.Register<INotificationSystemService, NotificationSystemService>(Lifestyle.Singleton);
            
            // Messages
            container.Register<IMessagingSystemService, MessagingSystemService>(Lifestyle.Singleton);

            // Notes & Highlights
            container.Register<INotesAndHighlightsService, NotesAndHighlightsService>(Lifestyle.Singleton);

            // Test Question Notes
            container.Register<ITestQuestionNotesService, TestQuestionNotesService>(Lifestyle.Singleton);
            
            // Article Notes
            container.Register<IArticleNotesService, ArticleNotesService>(Lifestyle.Singleton);

            // Topic Notes
            container.Register<ITopicNotesService, TopicNotesService>(Lifestyle.Singleton);

            container.Register<INotificationHandler, NotificationHandler>(Lifestyle.Singleton);
            
            container.Register<ILearningGoalsService, LearningGoalsService>(Lifestyle.Singleton);
            
            container.Register<INotificationNavigationService, NotificationNavigationService>(Lifestyle.Singleton);

             container.Register<IGlobalCommentPostingChannel, CommentPostingChannel>(Lifestyle.Singleton);
             
            // Registers a collection rather than a single service. Resolving
            // IEnumerable<IAppLinkHandler> yields one instance of each listed class, in the order
            // listed, so moving an entry changes the order callers see. Each handler gets the
            // default transient lifestyle, and adding a handler means adding its type here.
            container.Collection.Register<IAppLinkHandler>
            (
                new []
                {
                    typeof(ArticleLinkHandler), 
                    typeof(PostLinkHandler),
                    typeof(CaseLinkHandler),
                    typeof(VideoLinkHandler),
                    typeof(TestCodeLinkHandler),
                    typeof(TopicOrTechniqueLinkHandler),
                    typeof(TopicOrTechniqueUserFriendlyLinkHandler), 
                    typeof(QuestionLinkHandler),
                    typeof(PodcastLinkHandler),
                    typeof(SmartTestExamLinkHandler),
                    typeof(OrdinaryLinksHandler),
                    typeof(UserLinkHandler),
                    typeof(EventLinkHandler)
                }
            );
            // Both resolvers are transient, while AppLinks just below is a singleton. A singleton
            // that takes one of them in its constructor keeps the instance it first received, and
            // the builder's suppressed lifestyle-mismatch check does not report this.
            container.Register<ISiteResolver, SiteResolver>();
            container.Register<ITopicOrTechniquePageResolver, TopicOrTechniquePageResolver>();
            container.Register<IAppLinks, AppLinks>(Lifestyle.Singleton);
            
            container.Register<IWebLinksHandler, WebLinksHandler>(Lifestyle.Singleton);

            container.Register<ITenantProvider, TenantProvider>(Lifestyle.Singleton);
            
            container.Register<IPodcastPlaybackContext, PodcastPlaybackContext>(Lifestyle.Singleton);
            

            container.Register<IPostingCase, PostingCase>(Lifestyle.Singleton);
            container.Register<IApplicationLifecycle, ApplicationLifecycle>(Lifestyle.Singleton);
            container.Register<IBackgroundNotification, BackgroundNotification>(Lifestyle.Singleton);
            // A concrete class registered as itself, so resolving ApplicationStateConfig returns
            // one shared instance. Without this line, the unregistered-concrete-type option would
            // give a new instance per resolve.
            container.Register<ApplicationStateConfig>(Lifestyle.Singleton);
            container.Register<IBackgroundServices, BackgroundServices>(Lifestyle.Singleton);
            container.Register<ILocksTable, LocksTable>(Lifestyle.Singleton);
            container.Register<ILoggedInUser, LoggedInUser>(Lifestyle.Singleton);
            container.Register<IUserPermissionManager, GlobalSessionUserPermissionManager>(Lifestyle.Singleton);
            container.Register<ICurrentUserSettings, CurrentUserSettings>(Lifestyle.Singleton);
            container.Register<ISubspecialtyColors, SubspecialtyColors>(Lifestyle.Singleton);
            
            // Open-generic mapping: a request for IFactory<X> is served by Factory<X>, with one
            // singleton per closed type, so IFactory<A> and IFactory<B> are different objects.
            container.Register(typeof(IFactory<>), typeof(Factory<>), Lifestyle.Singleton);
            container.Register<ILinkNavigation, LinkNavigation>(Lifestyle.Singleton);
            container.Register<INotificationCenter, NotificationCenter>(Lifestyle.Singleton);
            container.Register<IMessageNotificationCenter, MessageNotificationCenter>(Lifestyle.Singleton);
            container.Register<IMainThread, XamarinEssentialsMainThread>(Lifestyle.Singleton);
            
            // Transient delegate, so Settings.Instance is read on each resolve and the container
            // never caches its own copy.
            container.Register<ISettings>(() => Settings.Instance);


            container.Register<IMessageItemFactory, MessageItemFactory>(Lifestyle.Singleton);
            container.Register<ICommentsPollFactory, CommentsPollFactory>(Lifestyle.Singleton);
            
            // These three comment factories carry no lifestyle and are transient, unlike the
            // message and poll factories above, so each consumer gets its own factory object.
            container.Register<ICommentThreadFactory, CommentThreadFactory>();
            container.Register<ICommentInputFormFactory, CommentInputFormFactory>();
            container.Register<ICommentThreadEngineFactory, CommentThreadEngineFactory>();
            
            container.Register<IContentRates, ContentRates>(Lifestyle.Singleton);

            // Registered as itself with a singleton lifestyle. Without this line the
            // unregistered-concrete-type option would still resolve it, but as a new instance each
            // time.
            container.Register<TopicFilesProcessor, TopicFilesProcessor>(Lifestyle.Singleton);
            container.Register<IOfflineTopicsManager, OfflineTopicsManager>(Lifestyle.Singleton);
            container.Register<IOfflineContentProcessService, OfflineContentProcessService>(Lifestyle.Singleton);
            container.Register<IInternetConnectionMonitor, InternetConnectionMonitor>(Lifestyle.Singleton);
            // Only the closed type IStatesPattern<ContentState> is mapped, so asking for
            // IStatesPattern of any other state type finds no registration.
            container.Register<IStatesPattern<ContentState>, ContentStates>(Lifestyle.Singleton);

            container.Register<IImpressionTracker, ImpressionTracker>(Lifestyle.Singleton);
            container.Register<IUserEventsMonitor, UserEventsLog>(Lifestyle.Singleton);
            // A second collection, listing three classes that share the name AppModule, so each is
            // written with its full namespace. Resolving IEnumerable<IAppModule> yields them in
            // this order.
            container.Collection.Register<IAppModule>
            (
                new[]
                {
                    typeof(Nornetix.Core.BusinessLogic.RemoteNotification.AppModule), 
                    typeof(Nornetix.Core.Presentation.Common.OfflineContent.AppModule),
                    typeof(Nornetix.Core.Presentation.Impressions.AppModule)
                }
            );
        }
    }
}
