/*
 * Lists the messages of one mailbox folder as a paged collection and lets the user open, compose
 * or delete them. Initialize must run first: it sets SubmenuItem, whose MessageType both
 * LoadMessages and Title read, and both would fail on a null SubmenuItem. Loading starts on each
 * OnStart. Deletion asks for confirmation, calls the service, then removes the row locally.
 * OnStartup registers for MessageDeletedMessage so that messages deleted on the thread screen also
 * leave this list.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Messages.Service.Interface;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.CrossCutting;
using Enums = Nornetix.Core.BusinessLogic.Messages.Enums;

namespace Nornetix.Core.Presentation.Messages;

public class MessagesViewModel : ViewModel, ITitleProvider, IScreen, ITrackable, IHasInitializer<MessagesViewModel.Params>
{
    /// <summary>
    /// Assigned in the constructor; Messages throws InvalidOperationException if it is ever unset.
    /// </summary>
    private InfiniteCollectionEx<Message> _messages;

    private readonly IMessagingSystemService _messagingSystemService;
    private readonly INavigationService _navigation;
    private readonly IAlertPresenter _alerts;
    private readonly IMessenger _messenger;
    private bool _isBusy;
    private MessageReceiver<MessageDeletedMessage> _messageDeletedReceiver;
    public IAsyncOperation LoadMore => Messages.LoadMore;
    public IAsyncOperation Refresh => Messages.Refresh;
    public bool IsLoaded => Messages.Items.Any();
    /// <summary>
    /// True only while a LoadMore request is running.
    /// </summary>
    public bool IsLoadMoreMode => LoadMore.State == AsyncOperationState.Running;
    public ICommand ShowMessage { get; }
    public ICommand DeleteMessage { get; }
    public InfiniteCollectionEx<Message> Messages => _messages ?? throw new InvalidOperationException();

    public bool IsBusy
    {
        get => _isBusy;
        set => this.SetAndRaiseIfChanged(ref _isBusy, value);
    }

    public MessagesViewModel(
        IMessagingSystemService messagingSystemService,
        INavigationService navigation,
        IAlertPresenter alerts,
        IMessenger messenger)
    {
        _alerts = alerts;
        _messenger = messenger;
        _navigation = navigation;
        _messagingSystemService = messagingSystemService;

        // Each page request goes to LoadMessages along with its take options and cancellation
        // token.
        _messages = InfiniteCollection.PagedEx(LoadMessages);

        ShowMessage = new RelayCommand<Message>(ExecuteShowMessage);
        DeleteMessage = new RelayCommand<Message>(ConfirmAndExecuteDeleteMessage);
    }

    private void ExecuteShowMessage(Message message)
    {
        _navigation.ShowMessage(message);
    }

    private void ConfirmAndExecuteDeleteMessage(Message message)
    {
        // Only the answer "Ok" continues, and the result is observed on the UI scheduler.
        _alerts.ConfirmAsync("Сonfirm delete", ["Ok", "Cancel"])
            .ToObservable()
            .ObserveOn(Schedulers.UI)
            .Subscribe(
                async result =>
                {
                    if ("Ok".Equals(result))
                    {
                        IsBusy = true;
                        try
                        {
                            await _messagingSystemService.DeleteMessageAsync(message.MessageId, CancellationToken.None);
                            // The row is found by Equals and removed only after the server call
                            // returns, so a failed delete leaves the list unchanged.
                            var currentMessage = Messages.Items.FindIndex(i => i.Equals(message));
                            Messages.Items.RemoveAt(currentMessage);
                        }
                        catch (Exception e)
                        {
                            WhenBecomeActive(() => ExceptionHandler.Handle(e, true));
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                }, e => ExceptionHandler.Handle(e, false));
    }

    private Task<TakeResult<Message>> LoadMessages(TakeOptions options, CancellationToken ct)
    {
        // The folder's MessageType is sent to the service as a byte, so SubmenuItem must already
        // be set by Initialize.
        return _messagingSystemService.GetMessagesAsync((byte) SubmenuItem.MessageType, options, ct);
    }

    public void ComposeMessage()
    {
        _navigation.Push<MessageEditorViewModel>(new MessageEditorViewModel.Params());
    }
    public void TriggerLoadingIfNeeded()
    {
        // Loads only when the collection reports that loading is needed, so returning to the
        // screen keeps the loaded pages; the trigger itself starts the first page.
        Messages.TriggerLoadingIfNeeded();
    }

    /// <summary>
    /// Runs on every start, and the collection itself decides whether a load is needed.
    /// </summary>
    protected override void OnStart()
    {
        TriggerLoadingIfNeeded();
    }

    protected override void OnStartup()
    {
        // Registered once in OnStartup with this view model as the receiver's owner.
        _messageDeletedReceiver = new MessageReceiver<MessageDeletedMessage>(this, HandleMessage);
        _messenger.Register(_messageDeletedReceiver);
    }

    private void HandleMessage(MessageDeletedMessage message)
    {
        // Removes every row with the deleted id, so duplicates go too.
        var itemToRemove = Messages.Items.Where(m => m.MessageId == message.MessageId);
        Messages.Items.RemoveRange(itemToRemove);
    }

    public string Title
    {
        get
        {
            string title = string.Empty;
            // Compose also gets a title, and any other message type yields an empty string.
            switch (SubmenuItem.MessageType)
            {
                case Enums.MessageType.Inbox:
                    title = Localizer.Localize("MessageInbox");
                    break;
                case Enums.MessageType.Sent:
                    title = Localizer.Localize("SentMessages");
                    break;
                case Enums.MessageType.Deleted:
                    title = Localizer.Localize("DeletedMessages");
                    break;
                case Enums.MessageType.Compose:
                    title = Localizer.Localize("ComposeMessage");
                    break;
            }

            return title;
        }
    }

    public Screen GetScreenInfo()
    {
        return new Screen()
        {
            Name = Nornetix.Core.Infrastructure.Resources.Analytics.Messages,
        };
    }

    public MessagesSubmenuItem SubmenuItem { get; private set; }

    public void Initialize(Params parameters)
    {
        // The Title passed in is stored only in SubmenuItem, while the Title property localizes by
        // MessageType instead.
        SubmenuItem = new MessagesSubmenuItem(parameters.MessageType, parameters.Title, 0);
    }

    public void Initialize(object parameters)
    {
        Initialize((Params) parameters);
    }

    public class Params
    {
        public Enums.MessageType MessageType { get; set; }
        public string Title { get; set; }
    }
}
