/*
 * Reuses the question-bank question page for a question shown inside a learning session, passing
 * every dependency straight to the base class. It changes only two things: topic links are shown
 * inline, and analytics reports this screen as a session question rather than a plain
 * question-bank page.
 */
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Interface;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.Core.BusinessLogic;
using GalaSoft.MvvmLight.Messaging;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.SmartLearning.GeneticSessions;

public class SessionQuestionItemViewModel : QuestionPage, ITrackable
{
    public SessionQuestionItemViewModel(
        IMessenger messenger,
        IAlertPresenter alerts,
        ITestQuestionNotesService testQuestionNotesService,
        IQBankService qbank,
        ISelfMasteryService selfMastery,
        INavigationService navigation,
        IRemoteDocuments documents) : base(messenger, alerts, testQuestionNotesService, qbank, selfMastery, navigation,
        documents)
    {
        // The single behavior this subclass changes on the base page.
        ShowInlineTopicLink = true;
    }

    public Screen GetScreenInfo() =>
        new(AnalyticsResources.SymeraSessionQuestion);
}
