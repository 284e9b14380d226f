/*
 * Keeps a paged list of chat message view models for one thread and adds newer messages as they
 * arrive. The paged collection calls LoadThread for each page, and that call records when the data
 * was fetched. Later, push notifications, screen resumes and returns to the foreground call
 * TryLoadRemains. It fetches only the messages created since that time and inserts them at the top
 * of the list on the main thread. An AsyncLock stops page loads and partial loads from
 * overlapping. After each change to the list or the direction, the items recompute their avatar
 * and time display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Notifications;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;

namespace Nornetix.Core.Presentation.Messages.Chat;

public class MessageItemViewModelCollection
{
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    private readonly ReactiveViewModel screen;
    private readonly SelectFieldViewModel<MessageViewModel.ThreadDirection> direction;
    private readonly CompositeDisposable scope;


    private readonly IMessageNotificationCenter messageNotificationCenter;
    private readonly IApiService apiService;
    private readonly ITenantProvider tenantProvider;
    private readonly ILoggedInUser currentUser;
    private readonly IBackgroundNotification backgroundNotification;
    private readonly IMainThread mainThread;
    /// <summary>
    /// Settable clock that supplies every timestamp here: the reference time for time labels and
    /// the "since" point for partial fetches.
    /// </summary>
    public IDateTime Now { get; set; } = new UtcNow();

    /// <summary>
    /// Emits the raw messages of each page load; partial loads in LoadRemainsTriggered don't emit
    /// here.
    /// </summary>
    private readonly Subject<IList<Data.Messages.Message>> dataLoaded = new();
    private readonly InfiniteCollectionEx<MessageItemViewModel> thread;

    /// <summary>
    /// Shared by LoadThread and TryLoadRemains, so a page load and a partial load never read or
    /// write lastUpdateTime at the same time.
    /// </summary>
    private readonly AsyncLock semaphore = new();
    private int originId;
    
    /// <summary>
    /// Reference time handed to UpdateTime; reset on Clear or Load and taken from Now at the next
    /// change.
    /// </summary>
    private DateTime? firstUpdateDateTime;
    /// <summary>
    /// Null until a page load has completed; TryLoadRemains does nothing while it is null.
    /// </summary>
    private DateTime? lastUpdateTime;

    public MessageItemViewModelCollection(
        ReactiveViewModel screen,
        SelectFieldViewModel<MessageViewModel.ThreadDirection> direction,
        CompositeDisposable scope,
        IMessageNotificationCenter messageNotificationCenter,
        IApiService apiService,
        ITenantProvider tenantProvider,
        ILoggedInUser currentUser,
        IBackgroundNotification backgroundNotification,
        IMainThread mainThread
    )
    {
        this.screen = screen;
        this.direction = direction;
        this.scope = scope;
        this.messageNotificationCenter = messageNotificationCenter;
        this.apiService = apiService;
        this.tenantProvider = tenantProvider;
        this.currentUser = currentUser;
        this.backgroundNotification = backgroundNotification;
        this.mainThread = mainThread;

        // Also bounds how many trailing items are recalculated on each change.
        var pageSize = 20;
        thread = Presentation.Common.InfiniteCollection.PagedEx<MessageItemViewModel>(LoadThread, pageSize, true);

        thread.ObserveItemsChanged().Subscribe(args =>
        {
            logger.Debug($"Messages Changed: {args.Type}");

            // Clearing the reference time here makes the next line take the current time, so a
            // reload restarts time labels from now.
            if (args.Type is CollectionChangeType.Clear or CollectionChangeType.Load)
            {
                firstUpdateDateTime = null;
            }

            firstUpdateDateTime ??= Now.DateTime;
            logger.Debug("Figure out to display avatar and time. Time: " + firstUpdateDateTime.Value.ToLongTimeString());
            // With 50 items this takes the last 21 (indexes 29 to 49) in their original order;
            // previous takes the last 23 (27 to 49), so the first items of latest still have
            // neighbours to compare against.
            var latest = thread.Items
                .Reverse()
                .Take(pageSize + 1)
                .Reverse()
                .ToArray();

            var previous = thread.Items
                .Reverse()
                .Take(pageSize + 3)
                .Reverse()
                .ToArray();
            foreach (var item in latest)
            {
                item.UpdateAvatar(previous, direction.CurrentValue.Direction);
                item.UpdateTime(previous, firstUpdateDateTime.Value, direction.CurrentValue.Direction);
            }
        }).InScopeOf(scope);


        // A direction switch recomputes every item against a snapshot of the whole list, not just
        // the last page.
        direction.Value.Subscribe(d =>
        {
            logger.Debug("Direction Changed: " + d.ToLocalizedString());
            var previous = thread.Items.ToArray();
            foreach (var item in thread.Items)
            {
                item.UpdateAvatar(previous, direction.CurrentValue.Direction);
                item.UpdateTime(previous, firstUpdateDateTime.Value, direction.CurrentValue.Direction);
            }
        }).InScopeOf(scope);
    }


    /// <summary>
    /// Stores the id used by all fetches and subscribes three reload triggers into scope; each call
    /// adds another set of subscriptions.
    /// </summary>
    public void Initialize(int originId)
    {
        this.originId = originId;

        // A notification gives a non-forced reload, which fetches only if the notification is
        // newer than lastUpdateTime.
        messageNotificationCenter.Thread(originId).Subscribe(_ =>
        {
            logger.Debug("TryLoadRemains because of Notification.");
            TryLoadRemains();
        }).InScopeOf(scope);

        screen.Resumed.Subscribe(_ =>
        {
            logger.Debug("TryLoadRemains [force] because of Resume.");
            TryLoadRemains(force: true);
        }).InScopeOf(scope);

        // The first value the state stream emits is dropped, so only a later switch to Foreground
        // forces a reload.
        backgroundNotification.ApplicationState
            .Skip(1)
            .Where(x => x == IBackgroundNotification.State.Foreground)
            .Subscribe(_ =>
            {
                logger.Debug("TryLoadRemains [force] because of RestoreFromBackground.");
                TryLoadRemains(force: true);
            }).InScopeOf(scope);
    }

    public IObservable<IList<Data.Messages.Message>> DataLoaded => dataLoaded;

    public InfiniteCollectionEx<MessageItemViewModel> Thread => thread;

    private async Task<TakeResult<MessageItemViewModel>> LoadThread(TakeOptions options, CancellationToken ct)
    {
        // Waits for any running partial load before fetching a page.
        using var _ = await semaphore.LockAsync(ct);

        var result = await apiService.Messages.GetMessageThreadDescAsync(
            tenant: tenantProvider.Current.Id,
            messageId: originId,
            options: options,
            ct: ct);

        // A first page (the first load or a refresh) sets the "since" point for the next partial
        // fetch; later pages are older and leave it as it is.
        if (options.Skip == 0 || lastUpdateTime is null)
        {
            lastUpdateTime = Now.DateTime;
        }
        // Raised inside the lock, before the items are wrapped in view models.
        dataLoaded.OnNext(result.Items);

        // Page items are tagged with this thread's originId, while partial loads use each
        // message's OriginalMessageId.
        return result.ConvertTakeResult(x => new MessageItemViewModel(originId, x, currentUser, scope, apiService, tenantProvider, mainThread));
    }

    /// <summary>
    /// Skips when no page has loaded; with force it always fetches; otherwise it fetches only if
    /// the thread's latest push notification is newer. Example: lastUpdateTime 10:00:00 and push at
    /// 10:00:05 fetches; a push at 09:59:50 skips.
    /// </summary>
    public async Task TryLoadRemains(bool force = false)
    {
        // Takes no cancellation token, so it waits for a running page load to finish.
        using var _ = await semaphore.LockAsync();

        if (lastUpdateTime is null)
        {
            logger.Debug("LoadRemains skipped. Initial data fetch is not performed.");
            return;
        }

        if (force)
        {
            logger.Debug("LoadRemains forced.");
            await LoadRemainsTriggered();
            return;
        }

        if (lastUpdateTime is not null)
        {
            // Reads the value the thread stream currently holds; the branch runs only when As
            // yields a non-null PushNotification.
            if (messageNotificationCenter.Thread(originId).GetOrDefault().As<PushNotification>(out var pushNotification) != null)
            {
                if (lastUpdateTime < pushNotification.Time)
                {
                    await LoadRemainsTriggered();
                    return;
                }

                logger.Debug("LoadRemains skipped. All is up to date.");
                return;
            }

            logger.Debug("LoadRemains skipped. No new messages according to PushNotificationCenter.");
            return;
        }

        logger.Debug("LoadRemains skipped. Initial data fetch is not performed.");
    }

    /// <summary>
    /// Runs only under the lock taken in TryLoadRemains, after lastUpdateTime has been checked to
    /// be non-null.
    /// </summary>
    private async Task LoadRemainsTriggered()
    {
        logger.Debug($"LoadRemains triggered. LastUpdateTime: {lastUpdateTime!.Value:O}.");

        var data = await apiService.Messages.GetMessageThreadPartAsync(
            tenant: tenantProvider.Current.Id,
            originMessageId: originId,
            startingFrom: lastUpdateTime!.Value,
            ct: CancellationToken.None);
        // The next partial fetch starts from the moment this one returned.
        lastUpdateTime = Now.DateTime;

        // List changes are posted to the UI thread, and the method returns without waiting for
        // them.
        mainThread.BeginInvoke(() =>
        {
            // Reversing and inserting each item at index 0 keeps the server order at the top: for
            // A, B, C it inserts C, then B, then A, which leaves A, B, C.
            foreach (var item in data.Items.Reverse())
            {
                thread.Items.Insert(0,
                    new MessageItemViewModel(item.OriginalMessageId!.Value, item, currentUser, scope, apiService, tenantProvider, mainThread));
                logger.Debug($"LoadRemains performing: {item.CreatedOn!.Value:O}.");
                // Counts each inserted message in Total, which must already be set by a page load.
                thread.SetTotal(thread.Total!.Value + 1);
            }

            // Both arrays are the same full snapshot, so every item is recomputed, but only when
            // something was inserted.
            if (data.Any())
            {
                var previous = thread.Items.ToArray();

                var latest = thread.Items.ToArray();

                foreach (var item in previous)
                {
                    item.UpdateAvatar(latest, direction.CurrentValue.Direction);
                    item.UpdateTime(latest, firstUpdateDateTime.Value, direction.CurrentValue.Direction);
                }
            }
        });

        logger.Debug($"LoadRemains performed. LastUpdateTime: {lastUpdateTime!.Value:O}.");
    }
}
