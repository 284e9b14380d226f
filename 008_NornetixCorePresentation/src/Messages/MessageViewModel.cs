/*
 * Drives the screen for one message thread. The constructor builds a sort-direction selector, a
 * MessageItemViewModelCollection that loads the thread, a reply editor whose sending goes through
 * SendReplyWithAttachments, and the delete command. All of these share one Subscriptions scope.
 * Initialize hands the original message id to the reply editor and the item collection, and
 * OnStartup asks the thread to load. The first non-empty batch sets the title and raises Ready
 * once. A successful delete broadcasts MessageDeletedMessage through the messenger, which
 * MessagesViewModel in this document uses to drop the row, and then navigates back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.Messages.Service.Interface;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Preferences;
using Nornetix.Core.Presentation.Common.Preferences;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using User = Nornetix.Core.BusinessLogic.Account.User;
using Microsoft.Toolkit.Mvvm.Input;

#pragma warning disable CA1309

namespace Nornetix.Core.Presentation.Messages;

public class MessageViewModel : ReactiveViewModel, ITitleProvider, IScreen, ITrackable, IHasInitializer<MessageViewModel.Params>
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public record ThreadDirection(DirectionValue Direction) : ILocalizable
    {
        public static readonly ThreadDirection Undefined = new(DirectionValue.Undefined);

        /// <summary>
        /// Returns fixed English text for the two real directions, and "undefined" for any other
        /// value.
        /// </summary>
        public string ToLocalizedString()
        {
            switch (Direction)
            {
                case DirectionValue.RecentOnBottom:
                    return "recent on bottom";
                case DirectionValue.RecentOnTop:
                    return "recent on top";
                default:
                    return "undefined";
            }
        }
    }

    public enum DirectionValue
    {
        RecentOnBottom,
        RecentOnTop,
        Undefined
    }

    /// <summary>
    /// True once the thread holds at least one item.
    /// </summary>
    public bool IsLoaded => Thread.Items.Any();
    public InfiniteCollectionEx<MessageItemViewModel> Thread => messageItems.Thread;
    public bool Ready { get; private set; }
    public User CurrentUser { get; set; }

    public SelectFieldViewModel<ThreadDirection> Direction { get; }

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    public CommentActions Actions { get; }
    private readonly IMessagingSystemService messagingSystemService;
    private readonly IAlertPresenter alerts;
    private readonly INavigationService navigation;
    private readonly IMessenger messenger;
    private readonly MessageItemViewModelCollection messageItems;
    private bool isBusy;
    private string title;
    /// <summary>
    /// Set by Initialize and read by the delete command, both as the id to delete and as the id
    /// announced afterwards.
    /// </summary>
    private Boxed<int> OriginalMessageId { get; } = new();
    public MessageReplyViewModel ReplyContent { get; }
    /// <summary>
    /// Write-only, so the item collection and the reply editor always receive the same clock.
    /// </summary>
    public IDateTime Now
    {
        set
        {
            messageItems.Now = value;
            ReplyContent.Now = value;
        }
    }
    public ICommand DeleteMessage { get; }

    public bool IsBusy
    {
        get => isBusy;
        set => this.SetAndRaiseIfChanged(ref isBusy, value);
    }

    public IAsyncOperation LoadMore => Thread.LoadMore;

    public IAsyncOperation Refresh => Thread.Refresh;

    public string Title
    {
        get => title;
        set => this.SetAndRaiseIfChanged(ref title, value);
    }

    public MessageViewModel(
        IMessagingSystemService messagingSystemService,
        IAlertPresenter alerts,
        INavigationService navigation,
        IMessenger messenger,
        IApiService apiService,
        ITenantProvider tenantProvider,
        IRemoteDocuments remoteDocuments,
        ISearchService searchService,
        ILoggedInUser currentUser,
        IFileUploadService fileUploadService,
        IEvidenceService evidenceService,
        IMessageNotificationCenter messageNotificationCenter,
        ICurrentUserSettings userSettings,
        IBackgroundNotification backgroundNotification,
        IMainThread mainThread)
    {
        this.alerts = alerts;
        this.navigation = navigation;
        this.messenger = messenger;
        this.messagingSystemService = messagingSystemService;

        // The default chooser casts the data source back to ThreadDirections and takes its
        // Default, which is derived from the saved user setting.
        Direction = new SelectFieldViewModel<ThreadDirection>(ds => ds.CastTo<ThreadDirections>().Default)
        {
            Title = "Sort by:",
            DataSource = new ThreadDirections(userSettings)
        };
        // Every selection is written back to the setting. RecentOnBottom stores true, while
        // RecentOnTop and Undefined both store false.
        Direction.Value
            .Subscribe(value =>
                    userSettings.Settings.IsRecentOnBottom = value.Direction == DirectionValue.RecentOnBottom)
            .InScopeOf(Subscriptions);
        messageItems = new MessageItemViewModelCollection(this, Direction, Subscriptions, messageNotificationCenter, apiService, tenantProvider, currentUser, backgroundNotification, mainThread);

        DeleteMessage = new RelayCommand(ConfirmAndExecuteDeleteMessage);

        currentUser.UserData
            .Subscribe(user => CurrentUser = user)
            .InScopeOf(Subscriptions);

        Actions = new CommentActions(navigation, remoteDocuments);
        ReplyContent = new MessageReplyViewModel(navigation, alerts, Subscriptions, searchService, evidenceService, mainThread);

        // Replies are sent through the same messageItems collection that shows the thread, so
        // SendReplyWithAttachments works against the displayed items.
        ReplyContent.SendMessageWithAttachments =
            new SendReplyWithAttachments(
                ReplyContent,
                Subscriptions,
                tenantProvider,
                apiService,
                messageItems,
                currentUser,
                fileUploadService);

        messageItems.DataLoaded
            .Subscribe(data =>
            {
                // The title is set only once, from the first non-empty batch, and later loads
                // leave it alone. For example, 3 items give "Thread: " plus the first item's
                // subject, and 1 item gives the subject alone.
                if (Ready || data.Count <= 0)
                    return;
                var replyPrefix = data.Count > 1 ? "Thread: " : string.Empty;
                Title = replyPrefix + data.First().MessageSubject;
                Ready = true;
                // Ready has a plain private setter, so the change must be raised by hand for
                // bindings to see it.
                OnPropertyChanged(nameof(Ready));
            })
            .InScopeOf(Subscriptions);
    }

    public void Initialize(Params parameters)
    {
        OriginalMessageId.Value = parameters.OriginalMessageId;
        ReplyContent.OriginalMessageId = parameters.OriginalMessageId;
        messageItems.Initialize(parameters.OriginalMessageId);
    }

    [SuppressMessage("ReSharper", "UseCollectionExpression")]
    public class ThreadDirections : IDataSource<ThreadDirection>
    {
        public ThreadDirection Undefined { get; } = ThreadDirection.Undefined;

        /// <summary>
        /// Holds exactly two entries: First is RecentOnBottom and Last is RecentOnTop. The
        /// constructor picks between them for Default, and Undefined is never offered as a choice.
        /// </summary>
        public ThreadDirection[] Items { get; } =
        {
            new(DirectionValue.RecentOnBottom),
            new(DirectionValue.RecentOnTop)
        };

        public ThreadDirections(ICurrentUserSettings userSettings)
        {
            Default = userSettings.Settings.IsRecentOnBottom ? Items.First() : Items.Last();
        }

        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        public ThreadDirection Default { get; }
    }

    private void ConfirmAndExecuteDeleteMessage()
    {
        // Only the answer "Ok" deletes; "Cancel" or any other result does nothing. Results are
        // observed on the UI scheduler so that IsBusy changes there.
        alerts.ConfirmAsync("Сonfirm delete", ["Ok", "Cancel"])
            .ToObservable()
            .ObserveOn(Schedulers.UI)
            .Subscribe(async result =>
            {
                if ("Ok".Equals(result))
                {
                    IsBusy = true;
                    try
                    {
                        // The thread is deleted through its conversation's message, as the mailbox's row
                        // deletes it (the thread lists the newest first).
                        await messagingSystemService.DeleteMessageAsync(OriginalMessageId.Value, CancellationToken.None);
                        // Announcing the id lets the mailbox list remove every row with that id
                        // before the screen is left.
                        messenger.Send(new MessageDeletedMessage() { MessageId = OriginalMessageId.Value });
                        navigation.Back();
                    }
                    catch (Exception e)
                    {
                        // Errors from the delete call reach ExceptionHandler with true through
                        // WhenBecomeActive. A failure of the confirmation itself goes to the error
                        // handler below with false.
                        WhenBecomeActive(() => ExceptionHandler.Handle(e, true));
                    }
                    finally
                    {
                        // Runs after both success and failure, so the busy flag is always cleared.
                        IsBusy = false;
                    }
                }
            }, e => ExceptionHandler.Handle(e, false));
    }

    protected override void OnStartup()
    {
        base.OnStartup();
        Thread.TriggerLoadingIfNeeded();
    }

    public Screen GetScreenInfo()
    {
        return new Screen() { Name = Nornetix.Core.Infrastructure.Resources.Analytics.MessageThread };
    }

    /// <summary>
    /// A parameters object of another type throws InvalidCastException. Null casts through and then
    /// fails when OriginalMessageId is read.
    /// </summary>
    public void Initialize(object parameters)
    {
        Initialize((Params) parameters);
    }

    public class Params
    {
        public int OriginalMessageId { get; set; }
        public DateTime SelectedMessageTime { get; set; }
    }
}
