/*
 * Maps UI controllers to analytics screens and passes them to the shared tracker. The static
 * constructor runs once, on first use of Tracking. It resolves the ITracker from ObjectFactory and
 * fills a CompositeResolver with one entry per controller type. A type maps either to a fixed
 * screen name or to a lambda that builds the screen. Track then asks the resolver for the
 * controller's screen and hands it to the tracker.
 */
using Nornetix.CrossCutting;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Analytics.Resolving;
using Nornetix.UI.Droid.Activities;
using Nornetix.UI.Droid.Activities.CME;
using Nornetix.UI.Droid.Features.QBank;
using Nornetix.UI.Droid.Features.Search;
using Nornetix.UI.Droid.Fragments.Topics;
using System;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Features.Comments;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.UI.Droid.Analytics
{
    public static class Tracking
    {
        private static readonly ITracker _tracker;
        private static readonly CompositeResolver _resolvers;

        static Tracking()
        {
            _tracker = ObjectFactory.Instance.Get<ITracker>();

            _resolvers = new CompositeResolver();

            Register<LoginActivity>(AnalyticsResources.LoginScreen);
            Register<SearchDialog>(AnalyticsResources.Search);
            // Lambda registrations read the view model when Track is called, not at registration.
            // The screen therefore reflects the controller's state at that moment.
            Register<TopicFragment>(x => ScreenBuilder.Topic(x.ViewModel));
            Register<TopicQuestionFragment>(x => ScreenBuilder.TopicQuestion(x.ViewModel));
            Register<QuestionPageFragment>(x => ScreenBuilder.InlineQuestion(x.ViewModel));
            Register<TestSummaryFragment>(AnalyticsResources.QBankTestSummaryScreen);
            Register<TestResultFragment>(AnalyticsResources.QBankTestResultsScreen);
            Register<TestQuestionFragment>(x => ScreenBuilder.TestQuestion(x.ViewModel));
            Register<CommentsPopupFragment>(x => x.ViewModel.GetScreenInfo());
            Register<PubmedSearchDialog>(AnalyticsResources.PubmedSearch);
            // Registering string lets a plain string serve as the controller, so a string passed
            // to Track resolves to the embedded web link screen.
            Register<string>(AnalyticsResources.EmbeddedWebLink);
            Register<CMEMenuActivity>(AnalyticsResources.ProfileMenu);
        }

        /// <summary>
        /// Exposes the same tracker instance, for callers that log events directly instead of
        /// through screen resolution.
        /// </summary>
        public static ITracker Tracker => _tracker;

        public static void Track(object controller)
        {
            _tracker.TrackScreen(_resolvers.GetScreen(controller));
        }

        private static void Register<T>(string screenName) where T : class
        {
            _resolvers.Register(typeof(T), screenName);
        }

        private static void Register<T>(Func<T, Core.Infrastructure.Analytics.Screen> resolve) where T : class
        {
            _resolvers.Register(resolve);
        }
    }
}
