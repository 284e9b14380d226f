/*
 * Registers the app's HTTP layer in a SimpleInjector container, every registration as a singleton.
 * The authentication service, the authenticator and the API client are built by hand in delegates,
 * so they can get the base URL, API version, user agent and message-handler factory. The container
 * builds the authenticator from the same auth service and token storage, and it feeds that
 * authenticator into the client. The remaining services are auto-wired by type, with their
 * constructor arguments resolved from the container. Delegates run only on the first resolve, so
 * their dependencies must be registered by then, not when Configure is called.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Poll;
using Nornetix.Core.Http;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.Infrastructure.ApplicationInfo;
using Nornetix.Core.HttpServices;
using Nornetix.Core.HttpServices.Services.Activity;
using Nornetix.Core.HttpServices.Services.Comments;
using Nornetix.Core.HttpServices.Services.MessagingSystem.Implementation;
using Nornetix.Core.HttpServices.Services.NotificationSystem.Implementation;
using Nornetix.Core.HttpServices.NotesAndHighlights.Implementation;
using Nornetix.Core.HttpServices.Services.OfflineContent;
using Nornetix.Core.HttpServices.Services.Content;
using Nornetix.Core.HttpServices.Services.Evalmaster;
using Nornetix.Core.HttpServices.Services.Evidence;
using Nornetix.Core.HttpServices.Services.CaseLogs.Impl;
using Nornetix.Core.HttpServices.Services.EventExams;
using Nornetix.Core.HttpServices.Services.Groups;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.HttpServices.Services.LearningGoals.Implementation;
using Nornetix.Core.HttpServices.Services.QBank;
using Nornetix.Core.HttpServices.Services.SelfMastery;
using Nornetix.Core.HttpServices.Services.Account;
using Nornetix.Core.HttpServices.Services.TestMaster;
using Nornetix.Core.HttpServices.Services.Poll;
using Nornetix.Core.HttpServices.Services.Pubmed;
using Nornetix.Core.HttpServices.Services.SkillMaster;
using Nornetix.Core.HttpServices.Services.SkillMaster.Evaluation;
using Nornetix.Core.HttpServices.Services.TestQuestionNotes.Implementation;
using Nornetix.Core.HttpServices.Services.TopicNotes.Implementation;
using Nornetix.Core.HttpServices.Services.Tickets;
using Nornetix.Core.HttpServices.Services.Search;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.Activity;
using Nornetix.Core.BusinessLogic.CaseLogs.Interfaces;
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsHttpService;
using Nornetix.Core.BusinessLogic.Messages.HttpService.Interface;
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemHttpService.Interface;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsHttpService.Interface;
using Nornetix.Core.BusinessLogic.OfflineContent.OfflineContentHttpService;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.Evalmaster;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.SkillMaster.Evaluation;
using Nornetix.Core.BusinessLogic.Tickets;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.BusinessLogic.TestMaster;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesHttpService;
using Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesHttpService;
using Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesHttpService;
using Nornetix.Core.HttpServices.Services.ArticleNotes.Implementation;
using Nornetix.Core.HttpServices.Tools;
using SimpleInjector;
using Newtonsoft.Json;

namespace Nornetix.Inject.Modules;

/// <summary>
/// Holds only static members and is used through Configure.
/// </summary>
public class HttpServicesModule
{
	/// <summary>
	/// Call this once per container before resolving anything, because SimpleInjector rejects new
	/// registrations after the first resolve.
	/// </summary>
	public static void Configure(Container container)
	{
		// The delegate runs once because of the singleton lifestyle, so GetInfo and GetUserAgent
		// are read once and stay fixed for the container's lifetime.
		container.Register<IAuthService>(
			() => new AuthService(AppConfig.BaseUrl)
			      {
				      UserAgent = GetUserAgent(container.GetInstance<IAppInfoService>().GetInfo()),
				      HandlerFactory = container.GetInstance<IHttpMessageHandlerFactory>()
			      },
			Lifestyle.Singleton
		);

		// This authenticator receives the same singleton IAuthService instance that other
		// consumers resolve, along with the token storage.
		container.Register<IAuthenticator>(
			() => new Authenticator(container.GetInstance<IAuthService>(),
				container.GetInstance<ApiTokensStorage>()),
			Lifestyle.Singleton
		);

		// The client gets the authenticator above, which links IClient to IAuthService through
		// IAuthenticator. Its converters are added by a collection initializer, which calls Add on
		// the Converters collection the constructor already created. That collection must not be
		// null after construction.
		container.Register<IClient>(
			() => new Client(AppConfig.BaseUrl)
			      {
				      ApiVersion = AppConfig.ApiVersion,
				      Authenticator = container.GetInstance<IAuthenticator>(),
				      UserAgent = GetUserAgent(container.GetInstance<IAppInfoService>().GetInfo()),
				      HandlerFactory = container.GetInstance<IHttpMessageHandlerFactory>(),
				      Converters = {new EvidenceItemConverter(), new PoclItemConverter(), new TimeZoneInfoConverter()}
			      },
			Lifestyle.Singleton
		);

		// Type-based registration: SimpleInjector picks the constructor and resolves its
		// parameters from the container.
		container.Register<IApiService, ApiService>(Lifestyle.Singleton);

		// These services are auto-wired singletons, so one instance and any state it holds is
		// shared by every consumer.
		container.Register<IExamsHttpService, ExamsHttpService>(Lifestyle.Singleton);
		container.Register<ICaseLogsHttpService, CaseLogsHttpService>(Lifestyle.Singleton);
		container.Register<IMessagingSystemHttpService, MessagingSystemHttpService>(Lifestyle.Singleton);
		container.Register<ILearningGoalsHttpService, LearningGoalsHttpService>(Lifestyle.Singleton);
		container.Register<INotificationSystemHttpService, NotificationSystemHttpService>(Lifestyle.Singleton);
		container.Register<INotesAndHighlightsHttpService, NotesAndHighlightsHttpService>(Lifestyle.Singleton);
		container.Register<ITestQuestionNotesHttpService, TestQuestionNotesHttpService>(Lifestyle.Singleton);
		container.Register<IArticleNotesHttpService, ArticleNotesHttpService>(Lifestyle.Singleton);
		container.Register<ITopicNotesHttpService, TopicNotesHttpService>(Lifestyle.Singleton);

		// Each singleton is created on first resolve, not during Configure, so a missing
		// dependency shows up at that point (or during container verification).
		container.Register<IQBankHttpService, QBankHttpService>(Lifestyle.Singleton);
		container.Register<IQuestionsHttpService, QuestionsHttpService>(Lifestyle.Singleton);
		container.Register<IAccountHttpService, AccountHttpService>(Lifestyle.Singleton);
		container.Register<IGroupTestMasterHttpService, GroupTestMasterHttpService>(Lifestyle.Singleton);
		container.Register<IPersonalTestMasterHttpService, PersonalTestMasterHttpService>(Lifestyle.Singleton);
		container.Register<IGroupsHttpService, GroupsHttpService>(Lifestyle.Singleton);
		container.Register<IPoclHttpService, PoclHttpService>(Lifestyle.Singleton);
		container.Register<ICmeSurveyHttpService, CmeSurveyHttpService>(Lifestyle.Singleton);
		container.Register<ICmeHttpService, CmeHttpService>(Lifestyle.Singleton);

		// Each interface is registered once here, and SimpleInjector throws if the same service
		// type is registered again without overriding being enabled.
		container.Register<ISearchHttpService, SearchHttpService>(Lifestyle.Singleton);
		container.Register<IPubmedHttpService, PubmedHttpService>(Lifestyle.Singleton);
		container.Register<IEvidenceHttpService, EvidenceHttpService>(Lifestyle.Singleton);
		container.Register<ICommentsHttpService, CommentsHttpService>(Lifestyle.Singleton);
		container.Register<IActivityHttpService, ActivityHttpService>(Lifestyle.Singleton);
		container.Register<IPollHttpService, PollHttpService>(Lifestyle.Singleton);
		container.Register<ITechniqueGuideHttpService, TechniqueGuideHttpService>(Lifestyle.Singleton);
		container.Register<ISkillEvaluationsHttpService, SkillEvaluationsHttpService>(Lifestyle.Singleton);
		container.Register<IMonthlyEvaluationHttpService, MonthlyEvaluationHttpService>(Lifestyle.Singleton);
		container.Register<ITicketsHttpService, TicketsHttpService>(Lifestyle.Singleton);
		container.Register<ISelfMasteryHttpService, SelfMasteryHttpService>(Lifestyle.Singleton);
		// Registered like the others: a singleton with its constructor resolved by type.
		container.Register<IHttpContentService, HttpContentService>(Lifestyle.Singleton);
		container.Register<IOfflineContentHttpService, OfflineContentHttpService>(Lifestyle.Singleton);
	}

	/// <summary>
	/// Builds the user-agent string shared by the auth service and the client, or null when no
	/// device type is known. For example, DeviceType "Android" and Version "3.4" give
	/// "bullets-Android/3.4".
	/// </summary>
	private static string? GetUserAgent(AppInfo appInfo)
	{
			// Only DeviceType is checked for null. If Version is null, interpolation inserts an
			// empty string, giving a value like "bullets-Android/".
			return appInfo.DeviceType == null
				? null
				: $"bullets-{appInfo.DeviceType}/{appInfo.Version}";
		}
}
