/*
 * Registers with Ninject which class the kernel builds for each service interface, and how long
 * each instance lives. Most bindings are singletons: one instance is built on first request and
 * shared for the kernel's lifetime, so any state it holds is app-wide. Bindings without a scope
 * are transient and give a new object for each request. A few bindings use lambdas to return
 * existing static or session values instead of building anything. None of this runs until a kernel
 * loads the module.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.Activity;
using Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesService.Implementation;
using Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesService.Interface;
using Nornetix.Core.BusinessLogic.Cache;
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.BusinessLogic.CaseLogs.Impl;
using Nornetix.Core.BusinessLogic.CaseLogs.Interfaces;
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Implementation;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Interface;
using Nornetix.Core.BusinessLogic.Messages.Service.Implementation;
using Nornetix.Core.BusinessLogic.Messages.Service.Interface;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsService.Implementation;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsService.Interface;
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemService.Implementation;
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemService.Interface;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.BusinessLogic.Poll;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.SkillMaster.Evaluation;
using Nornetix.Core.BusinessLogic.TestMaster;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Implementation;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Interface;
using Nornetix.Core.BusinessLogic.Tickets;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesService.Implementation;
using Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesService.Interface;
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
using Nornetix.Core.Presentation.Common.Notifications;
using Nornetix.Core.Presentation.Common.Preferences;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.Notifications;
using Nornetix.Core.Presentation.Podcasts;
using Microsoft.Toolkit.Mvvm.Messaging;
using Ninject.Modules;
using Ninject.Syntax;

namespace Nornetix.Ninject.Modules
{
    public class CoreNinjectModule : NinjectModule
    {
        /// <summary>
        /// Runs once when the kernel loads the module. The order of the Bind calls does not set the
        /// order in which objects are built: each instance is built when it is first requested, and
        /// its constructor dependencies are resolved at that moment.
        /// </summary>
        public override void Load()
        {
            Bind<IQBankService>().To<QBankService>().InSingletonScope();
            Bind<IQuestionLookupService>().To<QuestionLookupService>().InSingletonScope();
            Bind<ITestConstructionService>().To<TestConstructionService>().InSingletonScope();

            Bind<IAccountService>().To<AccountService>().InSingletonScope();
            Bind<ISecurityTokensRepository>().To<SecurityTokensRepository>().InSingletonScope();

            Bind<IGroupTestMasterService>().To<GroupTestMasterService>().InSingletonScope();
            Bind<IPersonalTestMasterService>().To<PersonalTestMasterService>().InSingletonScope();

            Bind<IGroupsService>().To<GroupsService>().InSingletonScope();
            Bind<IPoclService>().To<PoclService>().InSingletonScope();
            Bind<ICmeSurveyService>().To<CmeSurveyService>().InSingletonScope();
            Bind<ICmeService>().To<CmeService>().InSingletonScope();

            Bind<ITopicsService>().To<TopicsService>().InSingletonScope();
            Bind<ISearchService>().To<SearchService>().InSingletonScope();
            Bind<IPubmedService>().To<PubmedService>().InSingletonScope();
            Bind<IEvidenceService>().To<EvidenceService>().InSingletonScope();
            Bind<ICommentsService>().To<CommentsService>().InSingletonScope();
            Bind<IActivityService>().To<ActivityService>().InSingletonScope();

            Bind<ICasesHttpService>().To<CasesHttpService>().InSingletonScope();
            Bind<ICasesService>().To<CasesService>().InSingletonScope();

            Bind<IPollService>().To<PollService>().InSingletonScope();

            Bind<IVideoHttpService>().To<VideoHttpService>().InSingletonScope();
            Bind<IVideoService>().To<VideoService>().InSingletonScope();

            // The lambda returns the library's static default messenger, and singleton scope keeps
            // that first result, so every consumer of this messenger interface shares it.
            Bind<GalaSoft.MvvmLight.Messaging.IMessenger>().ToMethod(context => GalaSoft.MvvmLight.Messaging.Messenger.Default).InSingletonScope();
            // With no scope, the lambda runs on every request, but it returns the same static
            // default each time, so consumers still share one messenger. This messenger and the
            // one above are separate objects, so a message sent on one never reaches subscribers
            // of the other.
            Bind<Microsoft.Toolkit.Mvvm.Messaging.IMessenger>().ToMethod(context => Microsoft.Toolkit.Mvvm.Messaging.WeakReferenceMessenger.Default);

            Bind<ITracker>().To<Tracker>().InSingletonScope();

            Bind<ITechniqueGuideService>().To<TechniqueGuideService>().InSingletonScope();
            Bind<ISkillEvaluationService>().To<SkillEvaluationService>().InSingletonScope();

            Bind<ITicketsService>().To<TicketsService>().InSingletonScope();

            Bind<ISelfMasteryService>().To<SelfMasteryService>().InSingletonScope();
            Bind<IContentService>().To<ContentService>().InSingletonScope();

            // This lambda is transient, so App is read at each resolution. A singleton that takes
            // this value in its constructor keeps whatever App held when it was built.
            Bind<ISchedulers>().ToMethod(_ => App.Schedulers);
            // The value is read from the current session at resolve time, so App.Session must be
            // set before anything that needs IPassPeakService is built. Only objects resolved
            // after a session change see the new value.
            Bind<IPassPeakService>().ToMethod(_ => App.Session.PassPeak);

            Bind<IApplicationCacheManager>().To<RepositoryCacheManager>().InSingletonScope();

            Bind<IEventsService>().To<EventsService>().InSingletonScope();
            Bind<IAttendeesService>().To<AttendeesService>().InSingletonScope();
            Bind<IExamsService>().To<ExamsService>().InSingletonScope();
            Bind<ICaseLogsService>().To<CaseLogsService>().InSingletonScope();

            Bind<INotificationSystemService>().To<NotificationSystemService>().InSingletonScope();
            Bind<IMessagingSystemService>().To<MessagingSystemService>().InSingletonScope();
            Bind<INotesAndHighlightsService>().To<NotesAndHighlightsService>().InSingletonScope();
            Bind<ITestQuestionNotesService>().To<TestQuestionNotesService>().InSingletonScope();
            Bind<IArticleNotesService>().To<ArticleNotesService>().InSingletonScope();
            Bind<ITopicNotesService>().To<TopicNotesService>().InSingletonScope();
            Bind<INotificationHandler>().To<NotificationHandler>().InSingletonScope();
            Bind<ILearningGoalsService>().To<LearningGoalsService>().InSingletonScope();
            Bind<INotificationNavigationService>().To<NotificationNavigationService>().InSingletonScope();

            // Twelve transient bindings share one interface, so consumers must take them as a
            // collection such as an array or IEnumerable. Asking for a single IAppLinkHandler
            // matches several bindings and fails. Each collection request builds fresh handlers.
            Bind<IAppLinkHandler>().To<ArticleLinkHandler>();
            Bind<IAppLinkHandler>().To<PostLinkHandler>();
            Bind<IAppLinkHandler>().To<CaseLinkHandler>();
            Bind<IAppLinkHandler>().To<VideoLinkHandler>();
            Bind<IAppLinkHandler>().To<TestCodeLinkHandler>();
            Bind<IAppLinkHandler>().To<TopicOrTechniqueLinkHandler>();
            Bind<IAppLinkHandler>().To<TopicOrTechniqueUserFriendlyLinkHandler>();
            Bind<IAppLinkHandler>().To<QuestionLinkHandler>();
            Bind<IAppLinkHandler>().To<PodcastLinkHandler>();
            Bind<IAppLinkHandler>().To<SmartTestExamLinkHandler>();
            Bind<IAppLinkHandler>().To<OrdinaryLinksHandler>();
            Bind<IAppLinkHandler>().To<UserLinkHandler>();
            // These resolvers are transient, so every object that takes one gets its own instance.
            Bind<ISiteResolver>().To<SiteResolver>();
            Bind<ITopicOrTechniquePageResolver>().To<TopicOrTechniquePageResolver>();

            // A transient dependency injected into a singleton is built once with it and then
            // lives as long as the singleton does.
            Bind<IAppLinks>().To<AppLinks>().InSingletonScope();
            Bind<IWebLinksHandler>().To<WebLinksHandler>().InSingletonScope();
            
            Bind<ITenantProvider>().To<TenantProvider>().InSingletonScope();

            Bind<IPodcastPlaybackContext>().To<PodcastPlaybackContext>().InSingletonScope();

            Bind<IPostingCase>().To<PostingCase>().InSingletonScope();
            Bind<IApplicationLifecycle>().To<ApplicationLifecycle>().InSingletonScope();
            Bind<IBackgroundNotification>().To<BackgroundNotification>().InSingletonScope();
            // The concrete class is bound to itself, so it is requested by its class type and is
            // still shared as one instance.
            Bind<ApplicationStateConfig>().ToSelf().InSingletonScope();
            Bind<IBackgroundServices>().To<BackgroundServices>().InSingletonScope();
            Bind<ILocksTable>().To<LocksTable>().InSingletonScope();
            // These are singletons, so a change made to the logged-in user or to the settings
            // through one consumer is visible to every other consumer.
            Bind<ILoggedInUser>().To<LoggedInUser>().InSingletonScope();
            Bind<ICurrentUserSettings>().To<CurrentUserSettings>().InSingletonScope();
            Bind<ISubspecialtyColors>().To<SubspecialtyColors>().InSingletonScope();

            // This is an open generic binding: a request for IFactory<X> builds Factory<X> for any
            // X. Singleton scope gives one instance per closed type, so IFactory<A> and
            // IFactory<B> are different objects, while repeated requests for IFactory<A> share
            // one.
            Bind(typeof(IFactory<>)).To(typeof(Factory<>)).InSingletonScope();

            Bind<ILinkNavigation>().To<LinkNavigation>().InSingletonScope();

            Bind<INotificationCenter>().To<NotificationCenter>().InSingletonScope();
            Bind<IMessageNotificationCenter>().To<MessageNotificationCenter>().InSingletonScope();
            Bind<IMainThread>().To<XamarinEssentialsMainThread>().InSingletonScope();

            // Returns the settings plugin's current instance on each request. Because there is no
            // scope here, sharing depends on the plugin's own static property.
            Bind<Plugin.Settings.Abstractions.ISettings>().ToMethod(ctx => Plugin.Settings.CrossSettings.Current);

            Bind<IMessageItemFactory>().To<MessageItemFactory>().InSingletonScope();
            Bind<ICommentsPollFactory>().To<CommentsPollFactory>().InSingletonScope();
            // Both thread factories are transient, so each consumer gets its own factory object,
            // unlike the singleton poll factory above.
            Bind<ICommentThreadFactory>().To<CommentThreadFactory>();
            Bind<ICommentThreadEngineFactory>().To<CommentThreadEngineFactory>();
            // What the two factories take, bound as 011's CoreModule registers them.
            Bind<ISchedulersProvider>().To<AppSchedulersProvider>().InSingletonScope();
            // There is one posting channel for the whole app, so every component that takes it
            // shares its state.
            Bind<IGlobalCommentPostingChannel>().To<CommentPostingChannel>().InSingletonScope();
            Bind<IContentRates>().To<ContentRates>().InSingletonScope();
        }
    }
}
