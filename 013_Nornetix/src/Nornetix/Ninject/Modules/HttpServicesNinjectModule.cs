/*
 * Registers the app's HTTP layer with Ninject, each binding in singleton scope, so the kernel
 * builds one instance on first request and hands that same instance to everyone after. The auth
 * service, authenticator and client are made by factory lambdas because they need AppConfig values
 * and settable properties. Resolving IClient builds the chain it needs: authenticator, then auth
 * service. The auth service and client get the same user-agent text and handler factory. All other
 * services bind an interface to a class, so Ninject builds them by constructor injection.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.Activity;
using Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesHttpService;
using Nornetix.Core.BusinessLogic.CaseLogs.Interfaces;
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.Evalmaster;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsHttpService;
using Nornetix.Core.BusinessLogic.Messages.HttpService.Interface;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsHttpService.Interface;
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemHttpService.Interface;
using Nornetix.Core.BusinessLogic.OfflineContent.OfflineContentHttpService;
using Nornetix.Core.BusinessLogic.Poll;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.SkillMaster.Evaluation;
using Nornetix.Core.BusinessLogic.TestMaster;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesHttpService;
using Nornetix.Core.BusinessLogic.Tickets;
using Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesHttpService;
using Nornetix.Core.Http;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.NotesAndHighlights.Implementation;
using Nornetix.Core.HttpServices.Services.Account;
using Nornetix.Core.HttpServices.Services.Activity;
using Nornetix.Core.HttpServices.Services.ArticleNotes.Implementation;
using Nornetix.Core.HttpServices.Services.CaseLogs.Impl;
using Nornetix.Core.HttpServices.Services.Comments;
using Nornetix.Core.HttpServices.Services.Content;
using Nornetix.Core.HttpServices.Services.Evalmaster;
using Nornetix.Core.HttpServices.Services.EventExams;
using Nornetix.Core.HttpServices.Services.Evidence;
using Nornetix.Core.HttpServices.Services.Groups;
using Nornetix.Core.HttpServices.Services.LearningGoals.Implementation;
using Nornetix.Core.HttpServices.Services.MessagingSystem.Implementation;
using Nornetix.Core.HttpServices.Services.NotificationSystem.Implementation;
using Nornetix.Core.HttpServices.Services.OfflineContent;
using Nornetix.Core.HttpServices.Services.Poll;
using Nornetix.Core.HttpServices.Services.Pubmed;
using Nornetix.Core.HttpServices.Services.QBank;
using Nornetix.Core.HttpServices.Services.Search;
using Nornetix.Core.HttpServices.Services.SelfMastery;
using Nornetix.Core.HttpServices.Services.SkillMaster;
using Nornetix.Core.HttpServices.Services.SkillMaster.Evaluation;
using Nornetix.Core.HttpServices.Services.TestMaster;
using Nornetix.Core.HttpServices.Services.TestQuestionNotes.Implementation;
using Nornetix.Core.HttpServices.Services.Tickets;
using Nornetix.Core.HttpServices.Services.TopicNotes.Implementation;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.Core.Infrastructure.ApplicationInfo;
using Ninject;
using Ninject.Modules;

namespace Nornetix.Ninject.Modules
{
    /// <summary>
    /// The HTTP bindings of 011's HttpServicesModule: the auth service, authenticator and client
    /// built from the app config and app info, and the feature services by constructor injection.
    /// </summary>
    public class HttpServicesNinjectModule : NinjectModule
    {
        /// <summary>
        /// Load runs when the module is loaded into a kernel; it only registers bindings and
        /// creates no instance.
        /// </summary>
        public override void Load()
        {
            // AppConfig.BaseUrl and the app info are read once, when the singleton is first built;
            // later changes don't reach it.
            Bind<IAuthService>().ToMethod(ctx => new AuthService(AppConfig.BaseUrl)
            {
                UserAgent = GetUserAgent(ctx.Kernel.Get<IAppInfoService>().GetInfo()),
                HandlerFactory = ctx.Kernel.Get<IHttpMessageHandlerFactory>()
            }).InSingletonScope();

            // ApiTokensStorage is resolved by its concrete class, which Ninject can build without
            // an explicit binding.
            Bind<IAuthenticator>().ToMethod(ctx => new Authenticator(ctx.Kernel.Get<IAuthService>(),
                ctx.Kernel.Get<ApiTokensStorage>())).InSingletonScope();

            // The client gets the one IAuthenticator singleton, so it shares that instance with
            // anything else that resolves IAuthenticator.
            Bind<IClient>().ToMethod(ctx => new Client(AppConfig.BaseUrl)
            {
                ApiVersion = AppConfig.ApiVersion,
                Authenticator = ctx.Kernel.Get<IAuthenticator>(),
                UserAgent = GetUserAgent(ctx.Kernel.Get<IAppInfoService>().GetInfo()),
                HandlerFactory = ctx.Kernel.Get<IHttpMessageHandlerFactory>(),
                Converters = {new EvidenceItemConverter(), new PoclItemConverter(), new TimeZoneInfoConverter()}
            }).InSingletonScope();

            // A type binding needs every constructor parameter of the class to be resolvable from
            // the kernel, or Ninject throws an ActivationException on first resolve.
            Bind<IApiService>().To<ApiService>().InSingletonScope();

            // These feature services are built only when first asked for, not when the module
            // loads.
            Bind<IExamsHttpService>().To<ExamsHttpService>().InSingletonScope();
            Bind<ICaseLogsHttpService>().To<CaseLogsHttpService>().InSingletonScope();
            Bind<IMessagingSystemHttpService>().To<MessagingSystemHttpService>().InSingletonScope();
            Bind<ILearningGoalsHttpService>().To<LearningGoalsHttpService>().InSingletonScope();
            // This is the HTTP service that NotificationSystemService wraps; as a singleton, one
            // instance serves every caller.
            Bind<INotificationSystemHttpService>().To<NotificationSystemHttpService>().InSingletonScope();
            Bind<INotesAndHighlightsHttpService>().To<NotesAndHighlightsHttpService>().InSingletonScope();
            Bind<ITestQuestionNotesHttpService>().To<TestQuestionNotesHttpService>().InSingletonScope();
            Bind<IArticleNotesHttpService>().To<ArticleNotesHttpService>().InSingletonScope();
            Bind<ITopicNotesHttpService>().To<TopicNotesHttpService>().InSingletonScope();

            // The order of bindings doesn't matter, because Ninject resolves on request, but
            // binding one interface twice makes resolution ambiguous.
            Bind<IQBankHttpService>().To<QBankHttpService>().InSingletonScope();
            Bind<IQuestionsHttpService>().To<QuestionsHttpService>().InSingletonScope();
            Bind<IAccountHttpService>().To<AccountHttpService>().InSingletonScope();
            Bind<IGroupTestMasterHttpService>().To<GroupTestMasterHttpService>().InSingletonScope();
            Bind<IPersonalTestMasterHttpService>().To<PersonalTestMasterHttpService>().InSingletonScope();
            Bind<IGroupsHttpService>().To<GroupsHttpService>().InSingletonScope();
            Bind<IPoclHttpService>().To<PoclHttpService>().InSingletonScope();
            Bind<ICmeSurveyHttpService>().To<CmeSurveyHttpService>().InSingletonScope();
            Bind<ICmeHttpService>().To<CmeHttpService>().InSingletonScope();

            Bind<ISearchHttpService>().To<SearchHttpService>().InSingletonScope();
            Bind<IPubmedHttpService>().To<PubmedHttpService>().InSingletonScope();
            Bind<IEvidenceHttpService>().To<EvidenceHttpService>().InSingletonScope();
            Bind<ICommentsHttpService>().To<CommentsHttpService>().InSingletonScope();
            Bind<IActivityHttpService>().To<ActivityHttpService>().InSingletonScope();
            Bind<IPollHttpService>().To<PollHttpService>().InSingletonScope();
            Bind<ITechniqueGuideHttpService>().To<TechniqueGuideHttpService>().InSingletonScope();
            Bind<ISkillEvaluationsHttpService>().To<SkillEvaluationsHttpService>().InSingletonScope();
            Bind<IMonthlyEvaluationHttpService>().To<MonthlyEvaluationHttpService>().InSingletonScope();
            Bind<ITicketsHttpService>().To<TicketsHttpService>().InSingletonScope();
            Bind<ISelfMasteryHttpService>().To<SelfMasteryHttpService>().InSingletonScope();
            Bind<IHttpContentService>().To<HttpContentService>().InSingletonScope();
            Bind<IOfflineContentHttpService>().To<OfflineContentHttpService>().InSingletonScope();
        }

        /// <summary>
        /// "bullets-{DeviceType}/{Version}", or null (no user-agent) when the device type is unknown.
        /// </summary>
        private static string GetUserAgent(AppInfo appInfo)
        {
            // For example, a device type that prints as Android and a version of 2.4 give
            // "bullets-Android/2.4"; a null version gives "bullets-Android/", since interpolation
            // writes null as empty.
            return appInfo.DeviceType == null
                ? null
                : $"bullets-{appInfo.DeviceType}/{appInfo.Version}";
        }
    }
}
