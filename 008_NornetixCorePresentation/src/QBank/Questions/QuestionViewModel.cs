/*
 * Base view model for showing one question-bank question: it holds the tag and self-progress state
 * that save remotely, the question's notes and comment threads, and the submission of the user's
 * answer. Derived classes supply the persisted answer and expansion containers, then call
 * SetQuestion or SetAccessDenied to load content, which rebuilds auto mastery, highlight-driven
 * mastery tracking, notes and comment threads. Expanding the response either submits the answer
 * or, when read-only, fetches the response summary; both results return on the UI scheduler. The
 * file also holds the right-bar visibility flags, a notes engine that forwards to the
 * test-question notes service, and a container that gates response expansion.
 */
namespace Nornetix.Core.Presentation.QBank.Questions;

using BusinessLogic;
using BusinessLogic.QBank;
using BusinessLogic.SelfMastery;
using BusinessLogic.TestQuestionsNotes.Models;
using BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Interface;
using Common;
using Infrastructure.Helpers;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using CrossCutting;
using CrossCutting.Colors;
using Comments.Threads;
using Notes;
using Content;
using BusinessLogic.NotesAndHighlights.Enums;
using Http;
using BusinessLogic.Content;
using System.Collections;
using Data.Common;
using Data.Qbank;
using BusinessLogic.Note;

/// <summary>
/// Derived classes must provide the abstract value containers; ResponseExpandedContainer reads
/// ResponseAvailable from its owner, so that container must exist before one is built.
/// </summary>
public abstract class QuestionViewModel : ViewModel
{
    protected bool loaded = false;
    protected bool OnLoading = false;

    private readonly IApiService api;
    private readonly ICommentInputFormFactory inputForms;
    private readonly ISelfMasteryService selfMastery;
    private readonly IMessenger _messenger;
    /// <summary>
    /// Created once in the constructor. It is registered on startup and again in SetQuestion under
    /// the question's channel, and removed from the messenger in OnDestroy.
    /// </summary>
    private MessageReceiver<HighlightAddedOnSelfMasteryParticipantMessage> _highlightAddedReceiver;
    private QuestionMediaCollectionViewModel _media;
    private bool _canpurchase;
    private Question _question;
    /// <summary>
    /// Set only after a successful submission and never reset here, so this instance submits at
    /// most once, even after SetQuestion loads another question.
    /// </summary>
    private bool responseSent = false;
    /// <summary>
    /// True while a submit or summary request is in flight; the Finally step clears it after either
    /// success or error.
    /// </summary>
    private bool processingResponse = false;
    private UserResponseSummary questionCount;
    private bool requiresAnswerTyping;
    private AutoMastery autoMastery;

    public event EventHandler ExplanationRead;
    public event EventHandler<AnswerSubmitEventArgs> AnswerSubmitted;
    public event EventHandler GiveUp;

    public abstract IPersistedValue<int?> SelectedAnswer { get; }

    public abstract IValueContainer<bool> ResponseAvailable { get; }

    public abstract IValueContainer<bool> ResponseExpanded { get; }

    public abstract IPersistedValueSet<int> EliminatedAnswers { get; }

    public abstract IValueContainer<bool> CommentsExpanded { get; }

    public RightBarModel RightBar { get; } = new RightBarModel();

    public QuestionAnswerTyping AnswerTyping { get; } = new();

    public NotesCollection NoteSet { get; }

    public int NoteId { get; set; }

    /// <summary>
    /// Resolves the API, content and comment-input services from ObjectFactory and forwards them to
    /// the full constructor.
    /// </summary>
    protected QuestionViewModel(IMessenger messenger, IAlertPresenter alerts, ITestQuestionNotesService testQuestionNotesService, IQBankService qbank, ISelfMasteryService selfMastery, INavigationService navigation, IRemoteDocuments documents) : this(messenger, alerts, testQuestionNotesService, qbank, selfMastery, navigation, ObjectFactory.Instance.Get<IApiService>(), ObjectFactory.Instance.Get<IContentService>(), documents, ObjectFactory.Instance.Get<ICommentInputFormFactory>())
    {
    }

    protected QuestionViewModel(IMessenger messenger, IAlertPresenter alerts, ITestQuestionNotesService testQuestionNotesService, IQBankService qbank, ISelfMasteryService selfMastery, INavigationService navigation, IApiService api, IContentService content, IRemoteDocuments documents, ICommentInputFormFactory inputForms)
    {
        _messenger = messenger;
        this.selfMastery = selfMastery;
        this.api = api;
        this.inputForms = inputForms;

        _highlightAddedReceiver = new MessageReceiver<HighlightAddedOnSelfMasteryParticipantMessage>(this, HandleMessage);

        Purchase = new RelayCommand(PurchaseVc, CanPurchaseVc);

        NoteSet = new NotesCollection(new QuestionNotesEngine(testQuestionNotesService), Lifecyle, alerts, documents);

        // With no Question loaded the setter does nothing. A question without an Identifier is
        // tagged by its QuestionReference through the qbank service; one with an Identifier is
        // tagged through the content service using the identifier's string form.
        IsTagged = new RemoteProperty<bool>(async (value, ct) =>
        {
            if (Question is not null)
            {
                Question.IsTagged = value;
                if (Question.Identifier is null)
                {
                    await qbank.TagQuestion(Question.QuestionReference, value);
                }
                else
                {
                    await content.SetTag(ItemType.Question, Question.Identifier.ToString(), value, ct);
                }
            }
        })
        {
            WarnOnError = true
        };
        SelfProgress = new SelfProgressModel(new StandardProgressValueIterator(), new ProgressValueSyncCallback(async (value, ct) =>
        {
            // Progress is saved under the question's identifier; one without an identifier has no
            // item to save it under. The local Progress is updated only after the save completes,
            // so a failed save leaves it unchanged.
            if (Question.Identifier is { } identifier)
            {
                await selfMastery.Save(identifier, ItemType.Question, value, ct);
            }
            Question.Progress = value;
        }))
        {
            Color = Color.FromHexString("#61B096"),
            Disabled = !UserHasPermission(UserPermission.QuestionsSelfTracking),
            DisableReason = "Questions Mastery Tracking is not enabled under your account."
        };
        // Question is read when the command runs, not when it is built, so it always targets the
        // question that is current at that moment.
        ViewTopic = new RelayCommand(() => navigation.ShowTopic(Question.Topic, Question.Identifier));
    }

    /// <summary>
    /// Records an Evidence note or highlight for the sending participant, then lets the manager
    /// decide whether to advance the level. The manager is only assigned in SetQuestion, for a
    /// question that has an identifier.
    /// </summary>
    private void HandleMessage(HighlightAddedOnSelfMasteryParticipantMessage message)
    {
        HighlightsSelfMasteryManager.AddedNoteOrHighlightBy(NoteType.Evidence, message.ParticipantId);
        HighlightsSelfMasteryManager.NextSelfMasteryLevelIfNeeded();
    }

    /// <summary>
    /// MessengerChannelToken is only assigned in SetQuestion, so a registration made before any
    /// question is loaded uses whatever token is set at that time.
    /// </summary>
    protected override void OnStartup()
    {
        _messenger.Register(_highlightAddedReceiver, MessengerChannelToken);
    }

    protected override void OnDestroy()
    {
        // Unregistering the receiver without a token removes it from every channel it was
        // registered on, including the per-question channel.
        _messenger.Unregister(_highlightAddedReceiver);
    }

    protected void SetQuestion(Question question)
    {
        // The previous question's auto mastery is disposed and cleared first, so a question
        // without AutoUpdateProgress ends up with none.
        autoMastery?.Dispose();
        autoMastery = null;

        IsTagged.SetValue(question.IsTagged);
        SelfProgress.SetValue(question.Progress);
        // CanPurchaseVc reads Question, which is not assigned until the end of this method, so
        // here it sees the previous question; on the first call Question is null and the result is
        // true.
        CanPurchase = CanPurchaseVc();

        if (question.AutoUpdateProgress)
        {
            SelfProgress.Hinted = true;
            QuestionCountVisible = true;
            autoMastery = new(selfMastery, new AutoMasteryTooltips(BusinessLogic.App.Session?.User, question.AutoUpdateProgressConfig), this);
        }
        AnswerTyping.SetOptions(question.Body.AnswerOptions);
        // The comment target uses QuestionReference rather than Identifier, so comment threads are
        // built even for questions without an identifier.
        var reference = new Data.Comments.ContentLink
        {
            Id = question.QuestionReference,
            Type = ItemType.Question
        };
        var questionId = question.Identifier;
        if (questionId != null)
        {
            // For identifier 123 the channel becomes "QID_123"; highlight messages sent on that
            // channel reach HandleMessage.
            MessengerChannelToken = $"QID_{question.Identifier}";
            _messenger.Register(_highlightAddedReceiver, MessengerChannelToken);
            // The participant count is the question's references plus one, the question itself
            // counting as the extra participant registered just below with NoteType.TestQuestion.
            HighlightsSelfMasteryManager = new NotesAndHighlightsSelfMasteryManager(question.ReferencesCount + 1);
            // When the manager signals a new level, SelfProgress steps to its next value.
            HighlightsSelfMasteryManager.NextSelfMasteryLevel += Weak.Action(this, me => me.SelfProgress.ExecuteNext);

            HighlightsSelfMasteryManager.AddNotesAndHighlightsSelfMasteryParticipant(NoteType.TestQuestion, question.Identifier!.Value);
            // Highlight-driven mastery is active only while progress equals 40. The
            // ProgressChanged handler below re-applies this rule after every progress change.
            if (SelfProgress.Value != 40)
            {
                HighlightsSelfMasteryManager.Disable();
            }
            SelfProgress.ProgressChanged += (object sender, ProgressChangedArgs args) =>
            {
                if (SelfProgress.Value == 40)
                {
                    HighlightsSelfMasteryManager.Enable();
                }
                else
                {
                    HighlightsSelfMasteryManager.Disable();
                }
            };

            // Only notes with both mobile positions set are shown. They are ordered by
            // IsPreferendSection (false before true), then by start position.
            NoteSet.Set(question.QuestionNotes
                .Where(n => n.MobileEndPosition != null && n.MobileStartPosition != null).OrderBy(n => n.IsPreferendSection).ThenBy(n => n.MobileStartPosition)
                .Select(n => CreateNoteContainer(question, n)));
        }
        // Two separate threads are created for the same target, one for the inline thread and
        // input form and one for the popup. Both become read-only when the user lacks
        // PostComments, and both are added to Scope.
        CommentThread = ObjectFactory.Instance.Get<ICommentThreadFactory>().CreateFor(Tenant.Current, reference, new()
        {
            Readonly = !UserHasPermission(UserPermission.PostComments)
        }, Scope);
        Scope.Add(CommentThread);
        CommentInputForm = inputForms.Create(Scope);
        CommentInputForm.Connect(CommentThread);
        CommentsPopup = new CommentsPopupViewModel(Scope)
        {
            Target = reference,
            Thread = ObjectFactory.Instance.Get<ICommentThreadFactory>().CreateFor(Tenant.Current, reference, new()
            {
                Readonly = !UserHasPermission(UserPermission.PostComments)
            }, Scope)
        };
        Scope.Add(CommentsPopup.Thread);
        // Question is assigned last, so its change notification fires only after the dependent
        // state has been rebuilt.
        Question = question;
    }

    /// <summary>
    /// Computed on each read with no change notification. It needs the NoteSystem permission and a
    /// question that has an identifier.
    /// </summary>
    public bool NotesEnabled => UserHasPermission(UserPermission.NoteSystem) && Question?.Identifier != null;

    /// <summary>
    /// Resets tag and progress to false and 0 and uses empty threads. Unlike SetQuestion, it does
    /// not connect the input form to a thread. It installs a placeholder question with no answers
    /// or media whose ErrorStatus carries errorCode, the field CanPurchaseVc inspects.
    /// </summary>
    protected void SetAccessDenied(string reference, string errorCode)
    {
        IsTagged.SetValue(false);
        SelfProgress.SetValue(0);
        CanPurchase = CanPurchaseVc();
        CommentThread = EmptyThread.Create();
        CommentInputForm = inputForms.Create(Scope);
        Scope.Add(CommentThread);
        CommentsPopup = new CommentsPopupViewModel(Scope)
        {
            Target = new()
            {
                Id = "-1",
                Type = ItemType.Question
            },
            Thread = EmptyThread.Create()
        };
        Scope.Add(CommentsPopup.Thread);
        Question = new Question
        {
            QuestionReference = reference,
            Body = new QuestionBody
            {
                AnswerOptions = Array.Empty<AnswerOption>(),
                Images = Array.Empty<QuestionImage>(),
                Videos = Array.Empty<QuestionVideo>(),
                ErrorStatus = errorCode
            }
        };
    }

    public Question Question
    {
        get => _question;
        private set => SetAndRaiseIfChanged(ref _question, value);
    }

    public virtual bool HasResponse => true;

    public virtual bool ReadOnly => false;

    public SelfProgressModel SelfProgress { get; }

    public RemoteProperty<bool> IsTagged { get; }

    /// <summary>
    /// Created on first access and reused afterwards.
    /// </summary>
    public QuestionMediaCollectionViewModel MediaCollection => _media ??= new QuestionMediaCollectionViewModel(this);

    public ICommand Purchase { get; }

    public bool CanPurchase
    {
        get => _canpurchase;
        private set => SetAndRaiseIfChanged(ref _canpurchase, value);
    }

    public bool ShowInlineTopicLink { get; protected set; }

    public ICommand ViewTopic { get; protected set; }

    public bool QuestionCountVisible { get; private set; }

    public UserResponseSummary QuestionCount
    {
        get => questionCount;
        protected set => SetAndRaiseIfChanged(ref questionCount, value);
    }

    public bool RequiresAnswerTyping
    {
        get => requiresAnswerTyping;
        internal set => SetAndRaiseIfChanged(ref requiresAnswerTyping, value);
    }

    public virtual bool SupportsAnswerTyping => true;

    public NotesAndHighlightsSelfMasteryManager HighlightsSelfMasteryManager { get; private set; }

    public string MessengerChannelToken { get; private set; }

    public CommentThread CommentThread { get; private set; }

    public CommentInputForm CommentInputForm { get; private set; }

    public CommentsPopupViewModel CommentsPopup { get; private set; }

    /// <summary>
    /// The answer and typing flag are captured before toggling. No selected answer gives 0. Toggle
    /// may be refused, for example by ResponseExpandedContainer when no response is available, so
    /// Value is checked afterwards. Collapsing never sends a request.
    /// </summary>
    public void ToggleResponse()
    {
        var ans = SelectedAnswer.Value.GetValueOrDefault();
        var typed = RequiresAnswerTyping;

        ResponseExpanded.Toggle();
        if (ResponseExpanded.Value)
        {
            if (!ReadOnly)
            {
                SubmitAnswer(ans, typed);
            }
            else
            {
                LoadSummary();
            }
        }
    }

    public void MarkExplanationRead()
    {
        ExplanationRead?.Invoke(this, EventArgs.Empty);
    }

    public void GiveUpAndShowOptions()
    {
        GiveUp?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Returns at once if an answer was already accepted or a request is pending. A double tap
    /// while the first call is in flight is therefore dropped rather than queued.
    /// </summary>
    private void SubmitAnswer(int answer, bool typed)
    {
        if (responseSent || processingResponse)
        {
            return;
        }

        processingResponse = true;

        // The task is wrapped as an observable so the callbacks run on the UI scheduler.
        // responseSent, QuestionCount and AnswerSubmitted change only on success; errors go to
        // ExceptionHandler.
        api.Questions.SubmitResponse(Tenant.Current.Id, Question.QuestionReference, answer, typed)
            .ToObservable()
            .ObserveOn(App.Schedulers.UI)
            .Finally(() => processingResponse = false)
            .Subscribe(
                (data) =>
                {
                    responseSent = true;
                    QuestionCount = data;
                    AnswerSubmitted?.Invoke(this, new AnswerSubmitEventArgs
                    {
                        Answer = answer
                    });
                },
                (e) => ExceptionHandler.Handle(e)
            );
    }

    /// <summary>
    /// Unlike SubmitAnswer it does not check responseSent, so the summary is fetched again each
    /// time a read-only response is expanded while no request is pending.
    /// </summary>
    private void LoadSummary()
    {
        if (processingResponse)
        {
            return;
        }

        processingResponse = true;

        api.Questions.GetResponse(Tenant.Current.Id, Question.QuestionReference, CancellationToken.None)
            .ToObservable()
            .ObserveOn(App.Schedulers.UI)
            .Finally(() => processingResponse = false)
            .Subscribe(
                (data) =>
                {
                    QuestionCount = data;
                },
                (e) => ExceptionHandler.Handle(e)
            );
    }

    /// <summary>
    /// Static, so it resolves the navigation service from ObjectFactory instead of using the
    /// constructor's instance.
    /// </summary>
    private static void PurchaseVc()
    {
        ObjectFactory.Instance.Get<INavigationService>().ShowPurchaseScreen(PurchaceScreenType.Vc);
    }

    private bool CanPurchaseVc()
    {
        // Returns false only for that exact error code. A null Question, a null Body or a null
        // ErrorStatus all give true.
        return Question?.Body?.ErrorStatus != "NO_NBS_QUESTION_OUT_OF_TEST_ACCESS";
    }

    /// <summary>
    /// Only notes with IsNote true, where null counts as false, get a path made of speciality,
    /// topic title and "QID n". Other notes are wrapped as they are.
    /// </summary>
    public static QuestionNoteContainer CreateNoteContainer(Question question, QuestionNote note)
    {
        var container = new QuestionNoteContainer(note);
        if (note.IsNote.GetValueOrDefault())
        {
            container.WithPath(question.Speciality, question.Topic.Title, $"QID {question.Identifier}");
        }
        return container;
    }

    /// <summary>
    /// Carries the answer value that was passed to SubmitResponse.
    /// </summary>
    public class AnswerSubmitEventArgs : EventArgs
    {
        public int Answer { get; init; }
    }
}

/// <summary>
/// The setters are internal, so only this assembly can change visibility; bound views update
/// through the raised change events.
/// </summary>
public class RightBarModel : ObservableObject
{
    private bool _tagProgressViewVisible = false;
    private bool _commentsButtonVisible = false;

    public bool TagProgressViewVisible
    {
        get => _tagProgressViewVisible;
        internal set => SetAndRaiseIfChanged(ref _tagProgressViewVisible, value);
    }

    public bool CommentsButtonVisible
    {
        get => _commentsButtonVisible;
        internal set => SetAndRaiseIfChanged(ref _commentsButtonVisible, value);
    }
}

/// <summary>
/// Adapts the notes collection to the test-question notes service. CreateNote and SaveNote cast to
/// QuestionNote, so any other INote type throws InvalidCastException. Every call passes
/// CancellationToken.None, so none of them can be cancelled.
/// </summary>
public class QuestionNotesEngine(ITestQuestionNotesService service) : NotesCollection.IEngine
{
    private readonly ITestQuestionNotesService service = service;

    public Task<int> CreateNote(INote<INoteAttachment> note)
    {
        return service.CreateTestQuestionNote((QuestionNote)note, CancellationToken.None);
    }

    public async Task DeleteNote(int noteId)
    {
        await service.RemoveTestQuestionNoteAsync(noteId, CancellationToken.None);
    }

    public async Task<INote<INoteAttachment>> GetNote(int noteId)
    {
        return await service.GetTestQuestionNoteAsync(noteId, CancellationToken.None).ConfigureAwait(false);
    }

    public async Task<IList<INoteAttachment>> GetNoteAttachments(int noteId)
    {
        // The service's attachment sequence is copied into a new list typed as INoteAttachment.
        return (await service.GetNoteAttachmentsAsync(noteId, CancellationToken.None).ConfigureAwait(false)).ToList<INoteAttachment>();
    }

    public async Task<INote<INoteAttachment>> ReinforceNote(int noteId)
    {
        return (await service.ReinforceQuestionNoteAsync(noteId, CancellationToken.None).ConfigureAwait(false));
    }

    public Task<bool> SaveNote(INote<INoteAttachment> note)
    {
        return service.SaveTestQuestionNoteAsync((QuestionNote)note, CancellationToken.None);
    }
}

/// <summary>
/// Gates response expansion: expanding needs the owner to have a response that is available, while
/// collapsing always succeeds.
/// </summary>
class ResponseExpandedContainer : ObservableObject, IValueContainer<bool>
{
    private readonly QuestionViewModel _owner;
    private bool _expanded;

    public event EventHandler<bool> Changed;

    public ResponseExpandedContainer(QuestionViewModel owner, bool expanded)
    {
        _owner = owner;
        _expanded = expanded;
        // When the owner's response becomes unavailable, the container collapses and raises
        // Changed if it was expanded.
        owner.ResponseAvailable.Changed += (sender, available) =>
        {
            if (!available)
            {
                SetValue(false);
            }
        };
    }

    public bool Value
    {
        get => _expanded;
        // Setting false always collapses. Setting true expands only when HasResponse and
        // ResponseAvailable are both true; otherwise the request is ignored without any
        // notification.
        set
        {
            if (!value)
            {
                SetValue(false);
                return;
            }
            if (_owner.HasResponse && _owner.ResponseAvailable.Value)
            {
                SetValue(true);
            }
        }
    }

    private void SetValue(bool value)
    {
        // Changed fires only when the value actually changes, alongside the property notification
        // for Value.
        if (SetAndRaiseIfChanged(ref _expanded, value, nameof(Value)))
        {
            Changed?.Invoke(this, value);
        }
    }

    /// <summary>
    /// Writes the field directly, bypassing the availability check and raising neither the property
    /// notification nor Changed.
    /// </summary>
    internal void SetExpanded(bool expanded) => _expanded = expanded;
}
