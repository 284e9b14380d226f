/*
 * Gathers shared view model contracts: content areas, toasts, a view model factory and a
 * navigation service, plus navigation kinds, ticket sort modes and purchase screens. The factory
 * and the navigation service both offer plain creation for any ViewModel, and creation from a
 * parameters object only for types that also implement IHasInitializer. Navigation can target a
 * view model type, a NavItem, or one of many named screens.
 */
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation
{
    public enum ContentArea
    {
        Topics,
        Cases,
        Evidence,
        Videos,
        TechniqueGuide,
        Skillmaster,
        Question,
        Podcasts,
        Cards
    }

    public interface IToasts
    {
        void ShowToast(string message);
    }

    public interface IViewModelFactory
    {
        /// <summary>
        /// A type without IHasInitializer cannot use the parameters overload; it can only be set up
        /// through the init callback.
        /// </summary>
        T Create<T>()                                        where T: ViewModel;
        T Create<T>(Action<T> init)                          where T: ViewModel;
        T Create<T>(object parameters)                       where T: ViewModel, IHasInitializer;
        ViewModel Create(Type type);
        ViewModel Create(Type type, object parameters);
    }

    public interface INavigationService
    {
        void TopicsSpecialitiesList();
        void TopicsSpecialityTopics( ObjectLink speciality );

        void ShowTechniqueGuideSkill(TechniqueGuide.TechniqueGuideViewModel model, int section, int skillIndex);

        void ShowTechniqueGuideSkillVideos(string skillId);

        /// <summary>
        /// By default the chart is loaded and the chunk size is 10.
        /// </summary>
        void ShowRelatedEvidences(BusinessLogic.Evidence.EvidenceTarget target, bool loadChart = true, int chunkSize = 10);
        
        void ShowSpecialitySettings();

        void ShowSearch();

        void ShowRegistration();

        void ShowRegistrationConfirm();

        void ShowUrl(string url, bool external = false);

        void ShowCMEMenu();

        void ShowMediaCollectionModal(Nornetix.Core.Presentation.Common.MediaCollectionModalViewModel model);

        void ShowRequestSkillEvaluation(ObjectLink skillLink, string groupId);
        void ShowOutdatedAppScreen();

        /// <summary>
        /// Both arguments default to null, so ShowLogin() can be called with no arguments.
        /// </summary>
        void ShowLogin(NavOptions options = null, NavItem next = null);
        void ShowPurchaseScreen(PurchaceScreenType screen);
        void OpenPdfLink(string url);

        void Navigate<T>(NavOptions options) where T : ViewModel;
        void Set<T>() where T : ViewModel;
        void Push<T>() where T : ViewModel;
        void Put<T>() where T : ViewModel;
        void Present<T>() where T : ViewModel;

        void Navigate<T>(object parameters, NavOptions options) where T : ViewModel, IHasInitializer;
        void Set<T>(object parameters) where T : ViewModel, IHasInitializer;
        void Push<T>(object parameters) where T : ViewModel, IHasInitializer;
        void Put<T>(object parameters) where T : ViewModel, IHasInitializer;
        void Present<T>(object parameters) where T : ViewModel, IHasInitializer;

        void Set(NavItem item);

        void Push(NavItem item);

        void Put(NavItem item);

        void Present(NavItem item);
        void Navigate(NavItem item, NavOptions options);

        void Back();
    }

    /// <summary>
    /// The names match the Set, Push, Put and Present methods of INavigationService.
    /// </summary>
    public enum NavigationType
    {
        Push,
        Set,
        Put,
        Present
    }

    public enum TicketSortMode
    {
        Date,
        Sender,
        Drafts,
    }

    public enum PurchaceScreenType
    {
        Vc,
    }
}
