/*
 * Backs one question of a running or completed test, adapting TestModel and TestQuestion to the
 * value containers the base question view model expects. Initialize must run before use. It builds
 * the answer, response-available, response-expanded, eliminated-answers and comments containers.
 * It then ties toolbar, right bar and PassPeak visibility to whether the response is expanded.
 * Choosing an answer writes it to the TestQuestion, submits it through the TestModel and
 * recomputes whether the response may be shown. GetPayload captures the view state so that a later
 * Initialize can restore the expanded response.
 */
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.QBank.Obsolete;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Interface;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.UserActivity;
using Nornetix.Core.Presentation.PassPeak;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.Core.Presentation.SmartLearning;
using System.ComponentModel;
using Nornetix.Core.Infrastructure.Helpers;

namespace Nornetix.Core.Presentation.QBank.TestExecution;

public class TestQuestionViewModel : QuestionViewModel
{
    private readonly IApplicationLifecycle applicationLifecycle;
    private readonly IUserEventsMonitor eventsMonitor;
    private readonly IApiService api;
    /// <summary>
    /// A view-state snapshot returned by GetPayload; Initialize reads back only ResponseExpanded.
    /// </summary>
    private class Payload : IPayload
    {
        public bool ResponseExpanded { get; set; }
        public HashSet<int> EliminatedAnswers { get; set; }
    }

    private TestQuestionAnswerContainer _selectedAnswer;
    private TestQuestionResponseAvailableContainer _responseAvailable;
    private ResponseExpandedContainer _responseExpanded;
    private HashSetProxyPersistedValueSet<int> _eliminatedAnswers;
    private SimpleValueContainer<bool> _commentsExpanded;

    public Toolbar Toolbar { get; } = new Toolbar();
    
    public TestQuestionViewModel(
        GalaSoft.MvvmLight.Messaging.IMessenger messenger,
        IAlertPresenter alerts,
        ITestQuestionNotesService testQuestionNotesService,
        IQBankService service,
        ISelfMasteryService selfMastery,
        INavigationService navigation,
        PassPeakModel passPeak,
        IRemoteDocuments documents,
        IApplicationLifecycle applicationLifecycle,
        IUserEventsMonitor eventsMonitor,
        IApiService api
        ) : base(messenger, alerts, testQuestionNotesService, service, selfMastery, navigation, documents)
    {
        PassPeak = passPeak;
        this.applicationLifecycle = applicationLifecycle;
        this.eventsMonitor = eventsMonitor;
        this.api = api;
    }
    
    internal void Initialize(TestModel test, TestQuestion question, IPayload payload = null)
    {
        Test = test;
        TestQuestion = question;

        PassPeak.HasTitle = false;
        PassPeak.Specialty = question.Question?.Speciality;
        PassPeak.SetTopic(question.Question?.Topic);
        PassPeak.Enabled = false;
        
        // This is a direct cast, so a payload of another IPayload type throws
        // InvalidCastException. A null payload leaves p null, and the response starts collapsed.
        var p = (Payload)payload;

        _selectedAnswer = new(test, question);
        // This must come after _selectedAnswer and after Test and TestQuestion are set. Its
        // constructor reads all three and subscribes to SelectedAnswer.Changed.
        _responseAvailable = new(this);
        _responseExpanded = new(this, p?.ResponseExpanded ?? false);
        _eliminatedAnswers = new(question.EliminatedAnswers);
        _commentsExpanded = new(false);
        RightBar.CommentsButtonVisible = _responseExpanded.Value;

        RightBar.TagProgressViewVisible = false;
        // The tag progress view is shown for completed tests. In a running Smart-mode test it
        // follows the expansion state, and otherwise it stays hidden.
        if (test.IsCompleted)
        {
            RightBar.TagProgressViewVisible = true;
        }
        else if (test.Test.ExecutionMode is TestExecutionMode.Smart)
        {
            RightBar.TagProgressViewVisible = _responseExpanded.Value;
            _responseExpanded.Changed += (object sender, bool expanded) =>
            {
                RightBar.TagProgressViewVisible = expanded;
            };
        }


        // With a collapsed response, time left is shown, while topic links, PassPeak and the
        // comments button are off. The handler below flips all four whenever the expansion
        // changes.
        Toolbar.TimeLeftVisible = !_responseExpanded.Value;
        Toolbar.TopicLinksVisible = ResponseExpanded.Value;
        PassPeak.Enabled = _responseExpanded.Value;
        _responseExpanded.Changed += (object sender, bool expanded) =>
        {
            RightBar.CommentsButtonVisible = expanded; 
            PassPeak.Enabled = expanded;
            Toolbar.TimeLeftVisible = !expanded;
            Toolbar.TopicLinksVisible = expanded;
        };

        if (test.IsCompleted)
        {
            Toolbar.TagCheckboxVisible = false;
        }
        else
        {
            // The tag checkbox is shown only while the test runs and the response is still
            // collapsed.
            Toolbar.TagCheckboxVisible = !_responseExpanded.Value;
            _responseExpanded.Changed += (object sender, bool expanded) =>
            {
                Toolbar.TagCheckboxVisible = !expanded;
            };
        }

        // The inline topic link is allowed for completed tests, or when the test permits topic
        // review.
        ShowInlineTopicLink = test.IsCompleted || test.AllowToReviewTopic;

        SetQuestion(question.Question);

        // Time is tracked only for SmartLearning exams that are not finished, so review of a completed
        // test is not logged.
        if (test.Test.ExamType is TestExamType.SmartLearning && !test.IsCompleted)
        {
            this.TrackTimeSpent(applicationLifecycle, eventsMonitor, api);
        }
    }

    /// <summary>
    /// Returns the current expansion flag together with the set exposed by the eliminated-answers
    /// proxy.
    /// </summary>
    public IPayload GetPayload()
    {
        return new Payload
        {
            ResponseExpanded = _responseExpanded.Value,
            EliminatedAnswers = _eliminatedAnswers.Set
        };
    }

    public TestModel Test { get; private set; }
    public TestQuestion TestQuestion { get; private set; }
    public int Index => TestQuestion.Index;
    public ITestTimer Timer { get; internal set; }
    public StopWatch Stopwatch { get; internal set; }
    /// <summary>
    /// The response state comes from the test as a whole, so every question of one test reports the
    /// same value.
    /// </summary>
    public override bool HasResponse => Test.HasResponse();
    /// <summary>
    /// Once the test is completed, the question can no longer be changed.
    /// </summary>
    public override bool ReadOnly => Test.IsCompleted;
    public override IPersistedValue<int?> SelectedAnswer => _selectedAnswer;
    public override IValueContainer<bool> ResponseAvailable => _responseAvailable;
    public override IValueContainer<bool> ResponseExpanded => _responseExpanded;
    public override IPersistedValueSet<int> EliminatedAnswers => _eliminatedAnswers;
    public override IValueContainer<bool> CommentsExpanded => _commentsExpanded;
    public PassPeakModel PassPeak { get; }
    public override bool SupportsAnswerTyping => Test.Test.ExecutionMode == TestExecutionMode.Smart;

    /// <summary>
    /// PassPeak monitoring follows the view model's start and stop, so it runs only while the view
    /// model is started.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        PassPeak.StartMonitoring();
    }

    protected override void OnStop()
    {
        base.OnStop();
        PassPeak.FinishMonitoring();
    }
}

/// <summary>
/// Holds three visibility flags; each setter raises a property change only when the value actually
/// changes.
/// </summary>
public class Toolbar : ObservableObject
{
    private bool _topicLinksVisible;
    private bool _tagCheckboxVisible;
    private bool _timeLeftVisible;

    public bool TimeLeftVisible
    {
        get => _timeLeftVisible;
        set => SetAndRaiseIfChanged(ref _timeLeftVisible, value);
    }
    
    public bool TopicLinksVisible
    {
        get => _topicLinksVisible;
        set => SetAndRaiseIfChanged(ref _topicLinksVisible, value);
    }

    public bool TagCheckboxVisible
    {
        get => _tagCheckboxVisible;
        set => SetAndRaiseIfChanged(ref _tagCheckboxVisible, value);
    }
}

/// <summary>
/// Value reads straight from TestQuestion.Answer, so the container and the question never disagree.
/// </summary>
internal class TestQuestionAnswerContainer : ObservableObject, IPersistedValue<int?>
{
    public event ValueChanged<int?> Changed;

    public TestQuestionAnswerContainer(TestModel test, TestQuestion question)
    {
        TestModel = test;
        TestQuestion = question;
    }

    public int? Value => TestQuestion.Answer;
    public TestModel TestModel { get; }
    public TestQuestion TestQuestion { get; }

    /// <summary>
    /// When the value differs, this stores it, raises Changed (which makes the response-available
    /// container recompute) and PropertyChanged, then returns the submission task from MakeAnswer.
    /// Setting the same value, such as 2 when the answer is already 2, submits nothing and returns
    /// a completed task. Listeners see the new answer before the submission finishes.
    /// </summary>
    public Task Set(int? value)
    {
        if (TestQuestion.Answer != value)
        {
            TestQuestion.Answer = value;
            Changed?.Invoke(this, value);
            OnPropertyChanged(nameof(Value));
            return TestModel.MakeAnswer(TestQuestion);
        }

        return Task.FromResult(0);
    }
}

/// <summary>
/// Caches whether the response may be shown and recomputes it through AllowToSeeResponseFor after
/// every answer change.
/// </summary>
internal class TestQuestionResponseAvailableContainer : ObservableObject, IValueContainer<bool>
{
    private bool _available;

    public event EventHandler<bool> Changed;
    public TestQuestionResponseAvailableContainer(TestQuestionViewModel owner)
    {
        _available = owner.Test.AllowToSeeResponseFor(owner.TestQuestion);
        owner.SelectedAnswer.Changed += (object sender, int? answer) =>
        {
            Set(owner.Test.AllowToSeeResponseFor(owner.TestQuestion));
        };
    }

    public bool Value
    {
        get => _available;
        set { }
    }

    /// <summary>
    /// Raises Changed and PropertyChanged only when the recomputed value really differs from the
    /// cached one.
    /// </summary>
    private void Set(bool value)
    {
        if (_available == value)
            return;

        _available = value;
        Changed?.Invoke(this, value);
        OnPropertyChanged(nameof(Value));
    }
}
