/*
 * Holds the answer state of a single question shown inside a topic: the chosen answer, whether a
 * response can be shown, whether it is expanded, the eliminated answers and whether comments are
 * open. Initialize must run before the overridden state properties are read, because it creates
 * every container. It can seed them from a payload that GetPayload produced earlier. Choosing an
 * answer drives response availability, and expanding the response toggles the right bar's comments
 * button.
 */
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Interface;
using Nornetix.Core.Data.Qbank;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.QBank.Questions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Topics;

public class TopicQuestionViewModel : QuestionViewModel
{
    private PersistedValue<int?> _selectedAnswer;
    private ManualValueContainer<bool> _responseAvailable;
    private ResponseExpandedContainer _responseExpanded;
    private InMemoryPersistedValueSet<int> _eliminatedAnswers;
    private SimpleValueContainer<bool> _commentsExpanded;

    public TopicQuestionViewModel(IMessenger messenger, IAlertPresenter alerts, ITestQuestionNotesService testQuestionNotesService,
        IQBankService service, ISelfMasteryService selfMastery, INavigationService navigation, IRemoteDocuments documents) : base(messenger, alerts, testQuestionNotesService,
        service, selfMastery, navigation, documents)
    {
    }

    internal void Initialize(BusinessLogic.QBank.Question question, IPayload payload)
    {
        // The payload must be null or this class's own Payload. A null payload leaves every value
        // at its default (no answer, collapsed, no eliminations), while any other IPayload type
        // makes the cast throw.
        var p = (Payload)payload;

        // The callback reads _responseAvailable when it runs, not when it is created, so it
        // reaches the container made on the next line. Any answer above zero makes a response
        // available; null or 0 does not (2 gives true, null gives false).
        _selectedAnswer = new PersistedValue<int?>(p?.SelectedAnswer, x =>
        {
            _responseAvailable.Set(x > 0);
            return Task.FromResult(0);
        });
        // Seeds availability from the saved answer with the same above-zero rule, so a restored
        // answer shows its response at once.
        _responseAvailable = new ManualValueContainer<bool>(p?.SelectedAnswer > 0);
        _responseExpanded = new ResponseExpandedContainer(this, p?.ResponseExpanded ?? false);
        _eliminatedAnswers = new InMemoryPersistedValueSet<int>(p?.EliminatedAnswers);
        _commentsExpanded = new SimpleValueContainer<bool>(false);

        QuestionCount = p?.QuestionCount;

        RightBar.TagProgressViewVisible = true;
        // The comments button mirrors the expanded state: it is set once from the restored value,
        // then kept in step by the Changed handler.
        RightBar.CommentsButtonVisible = _responseExpanded.Value;
        _responseExpanded.Changed += (_, expanded) => RightBar.CommentsButtonVisible = expanded;
        ShowInlineTopicLink = false;
        SetQuestion(question);
    }

    public override IPersistedValue<int?> SelectedAnswer => _selectedAnswer;
    public override IValueContainer<bool> ResponseAvailable => _responseAvailable;
    public override IValueContainer<bool> ResponseExpanded => _responseExpanded;
    public override IPersistedValueSet<int> EliminatedAnswers => _eliminatedAnswers;
    public override IValueContainer<bool> CommentsExpanded => _commentsExpanded;

    public IPayload GetPayload()
    {
        // Captures the current values so that a later Initialize can rebuild the same state;
        // QuestionCount is passed through unchanged.
        return new Payload { SelectedAnswer = SelectedAnswer.Value, ResponseExpanded = ResponseExpanded.Value, EliminatedAnswers = EliminatedAnswers.Set, QuestionCount = QuestionCount };
    }

    private class Payload : IPayload
    {
        public int? SelectedAnswer { get; set; }
        public bool ResponseExpanded { get; set; }
        public HashSet<int> EliminatedAnswers { get; set; }
        public UserResponseSummary QuestionCount { get; set; }
    }
}
