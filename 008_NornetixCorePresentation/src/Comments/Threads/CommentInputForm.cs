/*
 * Drives the comment box of a comment thread: it holds the message field, its attachments and a
 * send button, and posts their content to the thread given to Connect. Each send starts or resumes
 * a PostingTransaction, and its Running and Completed states lock and unlock the inputs. Results
 * come back through the global posting channel. They are matched to this form by transaction id
 * and handled on the main thread: success clears and closes the form, and failure keeps it open
 * and shows a prompt. Reply requests from the thread set a reply path, which travels with the
 * posting.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Comments.Threads.StateModels;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Microsoft.Toolkit.Mvvm.ComponentModel;
using Microsoft.Toolkit.Mvvm.Input;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Comments.Threads
{
    public class CommentInputForm : ObservableObject
    {
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

        private readonly IAlertPresenter alertPresenter;

        private readonly IGlobalCommentPostingChannel postingChannel;

        /// <summary>
        /// Holds the subscriptions tied to the connected thread and the posting channel. Connect
        /// clears it, which disposes them, before subscribing again; the constructor's
        /// subscriptions live in the caller's scope instead.
        /// </summary>
        private CompositeDisposable threadSubscriptions = new CompositeDisposable();

        private readonly PostingTransaction postingTransaction = new PostingTransaction();

        /// <summary>
        /// Null until Connect supplies a thread; SendComment does nothing while it is null.
        /// </summary>
        private CommentThread? thread;

        /// <summary>
        /// Reply path of the comment being written, null for a top-level comment. It is a
        /// BehaviorSubject so PostingTransaction can read its current value when a posting begins.
        /// </summary>
        private readonly BehaviorSubject<string[]?> path = new BehaviorSubject<string[]?>(null);

        private readonly Subject<Unit> attemptExecuted = new Subject<Unit>();

        /// <summary>
        /// isActive is what Active returns and what IsActive publishes; active is only the backing
        /// field for the setter's change check, so the setter updates both.
        /// </summary>
        private readonly BehaviorSubject<bool> isActive = new BehaviorSubject<bool>(false);

        private bool active;

        public CommentInputForm(
            CompositeDisposable scope,
            INavigationService navigationService,
            IAlertPresenter alertPresenter,
            ISearchService searchService,
            IEvidenceService evidenceService,
            IMainThread mainThread,
            IGlobalCommentPostingChannel postingChannel)
        {
            this.alertPresenter = alertPresenter;
            this.postingChannel = postingChannel;

            isReply = path.Select(v => v != null);

            // The message is required and must be at least 2 characters long, so a one-letter
            // comment such as "k" leaves the field invalid.
            Message = new EditTextFieldViewModel(string.Empty)
            {
                Title = "Write a comment",
                ValidationRules =
                    {
                        new FieldIsRequiredRule(),
                        new FieldLengthShouldBeAtLeast(2)
                    }
            };

            Attachments = new(navigationService, alertPresenter, scope, searchService, evidenceService, mainThread);

            SendButton = new TextButtonViewModelV2("SEND", () =>
            {
                SendComment();
            }, true, true);

            // SEND follows validity for as long as the scope lives: invalid text disables it and
            // valid text enables it.
            Message.IsInvalid.Subscribe(invalid =>
            {
                if (invalid)
                {
                    SendButton.Enability.IsEnabled = false;
                }
                else
                {
                    SendButton.Enability.IsEnabled = true;
                }
            }).InScopeOf(scope);

            // Whatever the subscription above has emitted, a new form starts with SEND disabled.
            SendButton.Enability.IsEnabled = false;

            AnyContent = false;
            // AnyContent is true when the text is not empty or at least one attachment exists.
            // Attachments alone count as content here, but not for re-enabling SEND after a
            // posting completes.
            Message.Value.ForEachOf(Attachments.Any).Subscribe(context =>
            {
                var (text, hasAnyAttachments) = context;
                AnyContent = text.IsNotEmpty() || hasAnyAttachments;
            }).InScopeOf(scope);

            // Views bound to Text by property hear of each change of the message.
            Message.Value.Subscribe(_ => OnPropertyChanged(nameof(Text))).InScopeOf(scope);

            Send = new RelayCommand(SendComment);

            // Both prompts retry through SendComment, which resumes the open transaction rather
            // than starting a new one; cancelling the publishing prompt ends it.
            AttachmentsErrorPrompt = new(this, alertPresenter, retry: () => SendComment());
            PublishingErrorPrompt = new(alertPresenter, retry: () => SendComment(), cancel: () => postingTransaction.End());

            // Running locks the form: SEND reads SENDING..., the text field and attachment buttons
            // are disabled, and every attachment not yet Done is marked InProgress.
            postingTransaction.State.Subscribe((executionState) =>
            {
                if (executionState is Running)
                {
                    SendButton.Title.Text = "SENDING...";
                    SendButton.Enability.IsEnabled = false;

                    Message.CurrentEnabled = false;

                    foreach (var button in Attachments.Buttons)
                    {
                        button.IsEnabled.OnNext(false);
                    }

                    foreach (var attachment in Attachments.All.Where(x => x.State.GetOrDefault() != UploadingState.Done))
                    {
                        attachment.State.OnNext(UploadingState.InProgress);
                    }
                }

                // Completed unlocks the same controls. Attachments still InProgress go back to
                // Idle while Done ones keep their state, so a later retry does not mark finished
                // uploads as pending again.
                if (executionState is Completed)
                {
                    SendButton.Title.Text = "SEND";
                    // SEND follows the text, as before the first post: a cleared form stays
                    // disabled until something valid is typed again.
                    SendButton.Enability.IsEnabled = Message.CurrentValue.IsNotEmpty() && !Message.CurrentIsInvalid;

                    Message.CurrentEnabled = true;

                    foreach (var button in Attachments.Buttons)
                    {
                        button.IsEnabled.OnNext(true);
                    }

                    foreach (var attachment in Attachments.All.Where(x => x.State.GetOrDefault() == UploadingState.InProgress))
                    {
                        attachment.State.OnNext(UploadingState.Idle);
                    }
                }
            }).InScopeOf(scope);
        }

        public AttachmentsEditorViewModel Attachments { get; }

        public IObservable<bool> IsActive => isActive;

        public IObservable<bool> IsReply => isReply;
        readonly IObservable<bool> isReply;

        /// <summary>
        /// Reading returns the last value pushed to isActive. Only a value that
        /// SetAndRaiseIfChanged reports as changed goes further. Turning the form off while the
        /// message is empty also drops the reply path, so an unfinished reply that still has text
        /// keeps its target.
        /// </summary>
        public bool Active
        {
            get
            {
                return isActive.Value;
            }
            set
            {
                if (SetAndRaiseIfChanged(ref active, value))
                {
                    if (!value && string.IsNullOrEmpty(Message.CurrentValue))
                    {
                        path.OnNext(null);
                    }

                    isActive.OnNext(value);
                }
            }
        }

        public bool AnyContent { get; private set; }

        public EditTextFieldViewModel Message { get; }

        /// <summary>
        /// The message's text, for views bound to the form by property.
        /// </summary>
        public string Text
        {
            get => Message.CurrentValue;
            set => Message.Set(value);
        }

        /// <summary>
        /// Sends the comment, as the send button does.
        /// </summary>
        public System.Windows.Input.ICommand Send { get; }

        public ITextButtonViewModelV2 SendButton { get; }

        public IObservable<Unit> AttemptExecuted => attemptExecuted;

        public PublishAttachmentsErrorPrompt AttachmentsErrorPrompt { get; }

        public PublishCommentErrorPrompt PublishingErrorPrompt { get; }

        /// <summary>
        /// Returns at once when no thread is connected or the thread is read-only. Otherwise it
        /// begins the transaction, or on a retry resumes it with the current text and attachments,
        /// and posts its data. The outcome arrives later through the posting channel, not from this
        /// call.
        /// </summary>
        public void SendComment()
        {
            if (thread == null || thread.Readonly)
            {
                return;
            }

            postingTransaction.RestoreOrBeginNew(this);
            thread.Post(postingTransaction.Data!);
        }

        /// <summary>
        /// Binds the form to a thread, or to none when null. Earlier subscriptions are disposed
        /// first, so calling it again switches threads without handling results or reply requests
        /// twice. The posting channel subscription is renewed on every call, even for a null
        /// thread.
        /// </summary>
        public void Connect(CommentThread? thread)
        {
            threadSubscriptions.Clear();
            
            this.thread = thread;

            if (thread != null)
            {
                thread.ReplyRequests
                    .Subscribe(OnReplyRequest)
                    .InScopeOf(threadSubscriptions);
            }

            postingChannel.Postings()
                .Subscribe((posting) =>
                {
                    // Postings from other forms arrive here too; only the form whose open
                    // transaction carries the same id handles one. With no open transaction, this
                    // form's id is null.
                    var postingTransactionId = postingTransaction.Data?.TransactionId;
                    var requestTransactionId = posting.Data.TransactionId;

                    if (postingTransactionId != requestTransactionId)
                    {
                        logger.Debug("Skip posting for transaction initiated by another input form.");
                        return;
                    }

                    posting.PostingState.ObserveOnMainThread().Subscribe(x =>
                    {
                        // A result that arrives after the transaction ended, for example after the
                        // user cancelled, is ignored.
                        if (!postingTransaction.IsInProgress)
                        {
                            logger.Debug("Skip posting result processing.");
                            return;
                        }

                        logger.Debug("Process posting result.");

                        Failed failed;
                        // Success ends the transaction, then Clear resets the reply path, text and
                        // attachments, and the form closes.
                        if (x is Succeeded)
                        {
                            logger.Debug("Comment published successfully.");
                            
                            Message.CurrentEnabled = true;

                            postingTransaction.End();
                            Clear();

                            Active = false;

                            attemptExecuted.OnNext();
                        }
                        else if ((failed = x as Failed) != null)
                        {
                            logger.Debug("Comment publishing failed...");

                            // A failed send reopens the form so the user keeps the text and sees
                            // the prompt.
                            Active = true;

                            try
                            {
                                if (failed is FailedWithException)
                                {
                                    logger.Debug("...with exception...");
                                }

                                // An attachment failure offers retry, dropping the failed
                                // attachments, or discarding everything. A publishing failure
                                // offers retry or cancel. Both leave the transaction open, so a
                                // retry reuses its data. Any other exception ends the transaction
                                // and goes to the global handler. A failure without an exception
                                // gets no handling here.
                                _ = failed switch
                                {
                                    FailedWithException exceptional => exceptional.Exception switch
                                    {
                                        CommentThreadEngine.FailedToAttachException attaching => f(() =>
                                        {
                                            logger.Debug($"...because attachments failed. {exceptional.Exception}");

                                            AttachmentsErrorPrompt.Show();
                                        }),

                                        CommentThreadEngine.FailedToPublishException publishing => f(() =>
                                        {
                                            logger.Debug("...because publishing failed.");

                                            PublishingErrorPrompt.Show();
                                        }),

                                        _ => f(() =>
                                        {
                                            postingTransaction.End();

                                            logger.Debug("...e.Message = '" + exceptional.Exception.Message + "'");
                                            
                                            ExceptionHandler.Handle(exceptional.Exception, true);
                                        })
                                    },
                                    _ => 0,
                                };
                            }
                            catch (Exception e)
                            {
                                // Exceptions thrown by the prompts or by the handler are only
                                // logged, and the finally block still reports the attempt.
                                logger.Debug("Catch exception " + e.Message + ".");
                            }
                            finally
                            {
                                attemptExecuted.OnNext();
                            }

                            // Wraps a statement block so it can serve as an arm of the switch
                            // expression; the 0 it returns is discarded.
                            static int f(Action callback)
                            {
                                callback.Invoke();
                                return 0;
                            }
                        }

                    }).InScopeOf(threadSubscriptions);

                })
                .InScopeOf(threadSubscriptions);
        }

        /// <summary>
        /// Returns the form to its empty state and ends any transaction. SEND is disabled last
        /// because resetting validation may report the field as valid, which the validity
        /// subscription would turn into an enabled button.
        /// </summary>
        public void Clear()
        {
            path.OnNext(null);

            Message.ResetToDefault();
            Attachments.ClearAttachments();

            Message.ResetValidation();
            postingTransaction.End();
            SendButton.Enability.IsEnabled = false;
        }

        /// <summary>
        /// Sets the path that the next new transaction captures, and opens the form.
        /// </summary>
        private void OnReplyRequest(ReplyRequest reply)
        {
            path.OnNext(reply.Path);
            Active = true;
        }

        /// <summary>
        /// Prompt shown when publishing fails, with retry and cancel buttons. The public
        /// constructor gives a cancel that does nothing, while the form passes one that ends the
        /// transaction.
        /// </summary>
        public class PublishCommentErrorPrompt : IPrompt
        {
            private readonly IAlertPresenter alertPresenter;

            /// <summary>
            /// The button captions are read while the constructor builds Prompt, so assigning these
            /// fields afterwards does not change the buttons.
            /// </summary>
            public string TryAgain = "Try again and send";

            public string Cancel = "Cancel, comment will not be published";

            public PublishCommentErrorPrompt(
                IAlertPresenter alertPresenter,
                Action retry)
                : this(alertPresenter, retry, () => {})
            {
            }

            internal PublishCommentErrorPrompt(
                IAlertPresenter alertPresenter,
                Action retry,
                Action cancel)
            {
                this.alertPresenter = alertPresenter;

                Prompt = new PromptWithChoices("Message was not sent due to some attachments were not sent.",
                    new Button(TryAgain, () => retry()),
                    new Button(Cancel, () => cancel()));
            }

            public PromptWithChoices Prompt { get; }

            public void Show()
            {
                Prompt.Show(alertPresenter);
            }
        }

        /// <summary>
        /// Prompt shown when attachments fail. Discarding the failed attachments removes them from
        /// the form and retries at once. Discarding all clears the form, which ends the
        /// transaction, and then closes it.
        /// </summary>
        public class PublishAttachmentsErrorPrompt : IPrompt
        {
            private readonly IAlertPresenter alertPresenter;

            public string TryAgain = "Try again and send";

            public string DiscardAttachments = "Discard failed attachments and send";

            public string DiscardAll = "Discard all";

            public PublishAttachmentsErrorPrompt(
                CommentInputForm form,
                IAlertPresenter alertPresenter,
                Action retry)
            {
                this.alertPresenter = alertPresenter;

                Prompt = new PromptWithChoices("Message was not sent due to some attachments were not sent.",
                    new Button(TryAgain, () => retry()),
                    new Button(DiscardAttachments, () =>
                    {
                        form.Attachments.RemoveFailedAttachments();

                        retry();
                    }),
                    new Button(DiscardAll, () =>
                    {
                        form.Clear();
                        form.Active = false;
                    }));
            }

            public PromptWithChoices Prompt { get; }

            public void Show()
            {
                Prompt.Show(alertPresenter);
            }
        }

        /// <summary>
        /// Tracks one send attempt. Data is non-null from the first send until End, and every retry
        /// in between reuses the same Data, so its transaction id stays the same.
        /// </summary>
        public class PostingTransaction
        {
            public PostingData? Data { get; private set; }

            public bool IsInProgress => Data != null;

            /// <summary>
            /// Starts as NotStarted, which the form's handler ignores because it reacts only to
            /// Running and Completed.
            /// </summary>
            private readonly BehaviorSubject<ExecutionState> state = new BehaviorSubject<ExecutionState>(new NotStarted());

            public IObservable<ExecutionState> State => state;

            /// <summary>
            /// The reply path is captured only when a transaction begins, so retries keep the first
            /// target; text and attachments are refreshed on every call. Example: a send fails, the
            /// user edits the text and retries, and the same Data goes out with the new text.
            /// </summary>
            public void RestoreOrBeginNew(CommentInputForm source)
            {
                if (Data == null)
                {
                    Data = new()
                    {
                        Path = source.path.Value
                    };
                }

                Data.Text = source.Message.CurrentValue;
                Data.Attachments = source.Attachments;

                state.OnNext(new Running());
            }

            /// <summary>
            /// Pushes Completed even when no transaction is open, as happens when Clear runs after
            /// a success has already ended it.
            /// </summary>
            public void End()
            {
                Data = null;

                state.OnNext(new Completed());
            }
        }
    }

    /// <summary>
    /// Builds forms from the shared services; the scope passed to Create owns each form's lifetime
    /// subscriptions.
    /// </summary>
    public class CommentInputFormFactory : ICommentInputFormFactory
    {
        private readonly INavigationService navigationService;

        private readonly IAlertPresenter alertPresenter;

        private readonly ISearchService searchService;

        private readonly IEvidenceService evidenceService;

        private readonly IMainThread mainThread;

        private readonly IGlobalCommentPostingChannel postingChannel;

        public CommentInputFormFactory(
            INavigationService navigationService,
            IAlertPresenter alertPresenter,
            ISearchService searchService,
            IEvidenceService evidenceService,
            IMainThread mainThread,
            IGlobalCommentPostingChannel postingChannel)
        {
            this.navigationService = navigationService;
            this.alertPresenter = alertPresenter;
            this.searchService = searchService;
            this.evidenceService = evidenceService;
            this.mainThread = mainThread;
            this.postingChannel = postingChannel;
        }

        public CommentInputForm Create(CompositeDisposable scope)
        {
            return new CommentInputForm(
                scope,
                navigationService,
                alertPresenter,
                searchService,
                evidenceService,
                mainThread,
                postingChannel);
        }
    }
}
