/*
 * Runs the screen that downloads, updates and deletes the offline topics pack. All screen status
 * goes through contentStates, and each manager state or start-up condition is mapped to one
 * ContentState. The constructor sets Unknown and calls IsInProgress, which also refreshes
 * AllTopicsHasBeenLoaded. Init then picks the first state on the UI scheduler. Only after that
 * does it subscribe to manager state changes and to loaded-percent updates, so live events come
 * after the first state is set. Initialize must be called with Params before Title is read,
 * because MenuItem stays null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.OfflineContent.Enums;
using Nornetix.Core.BusinessLogic.OfflineContent.OfflineContentHttpService;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.OfflineContent;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.OfflineContent;
using Nornetix.Core.Presentation.Common.OfflineContent.Models;
using Microsoft.Maui.Networking;
using Microsoft.Toolkit.Mvvm.Input;
using Tenant = Nornetix.Core.BusinessLogic.Tenant;
using UserPermission = Nornetix.Core.BusinessLogic.UserPermission;

namespace Nornetix.Core.Presentation.OfflineContent;

public class ManageOfflineTopicsViewModel :
    ViewModel,
    IScreen,
    ITrackable,
    IHasInitializer<ManageOfflineTopicsViewModel.Params>,
    ITitleProvider
{
    private readonly IOfflineTopicsManager offlineTopicsManager;
    private readonly IOfflineContentProcessService offlineContentProcessService;
    private readonly ITopicsService topicsService;
    private readonly IOfflineContentHttpService offlineContentHttpService;
    /// <summary>
    /// The single source of the screen's status, exposed to the view through
    /// ObservableContentState.
    /// </summary>
    private readonly IStatesPattern<ContentState> contentStates;

    private bool isBusy;
    /// <summary>
    /// Set to true at the end of Init, even when the network is offline.
    /// </summary>
    private bool isInit;
    private int downloadProgress;

    public ManageOfflineTopicsViewModel(
        IOfflineTopicsManager offlineTopicsManager,
        IOfflineContentProcessService offlineContentProcessService,
        ITopicsService topicsService,
        IOfflineContentHttpService offlineContentHttpService,
        IStatesPattern<ContentState> contentStates)
    {
        this.offlineContentProcessService = offlineContentProcessService;
        this.offlineTopicsManager = offlineTopicsManager;
        this.topicsService = topicsService;
        this.offlineContentHttpService = offlineContentHttpService;
        this.contentStates = contentStates;
        // Unknown lasts until Init completes, and it remains if Init sees an in-progress manager
        // state other than BeginUpdate or DownloadIsInProgress.
        this.contentStates.ChangeTo(ContentState.Unknown);
        
        // IsInProgress starts at construction time; its Task becomes a one-value observable, and
        // the callback runs on the UI scheduler.
        this
            .IsInProgress()
            .ToObservable()
            .ObserveOn(Schedulers.UI)
            .Subscribe(
                async result =>
                {
                    // If Init fails, the exception is handled and the subscriptions below are
                    // still made, so later events can still set the state.
                    try
                    {
                        await this.Init(result);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.Handle(ex);
                    }

                    // These subscriptions are made inside the callback so that manager events
                    // arrive only after Init has chosen a starting state.
                    this
                        .offlineTopicsManager.StateChanged
                        .ObserveOn(Schedulers.UI)
                        .Subscribe(
                            async state => await TopicsLoaderStateChanged(state),
                            e => ExceptionHandler.Handle(e));

                    // Select calls the async handler for each percent value, and the empty
                    // Subscribe only keeps the chain running.
                    this
                        .offlineContentProcessService
                        .ContentLoadedPercentChanged
                        .ObserveOn(Schedulers.UI)
                        .Select(this.OnOfflineTopicMapChanged)
                        .Subscribe();
                },
                e => ExceptionHandler.Handle(e));

        this.DeleteTopics = new RelayCommand(this.ExecuteDeleteTopics);
        this.DownloadTopics = new RelayCommand(this.ExecuteDownloadTopics);
    }

    public ICommand DeleteTopics { get; }

    public ICommand DownloadTopics { get; }

    public bool HasTopics { get; private set; }

    public bool AllTopicsHasBeenLoaded { get; private set; }

    public DateTime LastUpdateTime { get; private set; }

    public bool CanUseOfflineTopics => this.UserHasPermission(UserPermission.ManageOfflineTopics);

    public bool IsInit
    {
        get => this.isInit;
        set => this.SetAndRaiseIfChanged(ref this.isInit, value);
    }

    public bool IsBusy
    {
        get => this.isBusy;
        set => this.SetAndRaiseIfChanged(ref this.isBusy, value);
    }

    public IObservable<ContentState> ObservableContentState => this.contentStates.StateChanged;

    public int DownloadProgress
    {
        get => this.downloadProgress;
        set => this.SetAndRaiseIfChanged(ref this.downloadProgress, value);
    }

    public OfflineContentMenuItem MenuItem { get; private set; }

    /// <summary>
    /// Any content type other than Topics gives an empty title.
    /// </summary>
    public string Title
    {
        get
        {
            var title = string.Empty;

            if (this.MenuItem.ContentType == OfflineContentType.Topics)
            {
                title = Localizer.Localize("ManageOfflineTopics");
            }

            return title;
        }
    }

    /// <summary>
    /// Any access level other than full Internet, such as Local or ConstrainedInternet, counts as
    /// offline.
    /// </summary>
    public bool InOfflineMode => Connectivity.NetworkAccess != NetworkAccess.Internet;

    public Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = Nornetix.Core.Infrastructure.Resources.Analytics.ManageOfflineTopics,
        };
    }

    /// <summary>
    /// The choice relies on AllTopicsHasBeenLoaded, which IsInProgress has already refreshed.
    /// Online and in progress: BeginUpdate becomes Updating and DownloadIsInProgress becomes
    /// Downloading. Online and idle: the state depends on whether the topics are loaded. Offline:
    /// WaitInOfflineMode.
    /// </summary>
    private async Task Init(bool inProgress)
    {
        // Call this explicit first to make approach that local topics infos 
        // already initialized, doesn't matter with whichever state we are now
        var offlineTopics = this.topicsService.GetOfflineTopicMap();
        // Runs before the network check so that HasTopics and LastUpdateTime are set for every
        // branch, including offline.
        await this.SetLastUpdateTime(offlineTopics);

        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
        {
            if (inProgress)
            {

                switch (this.offlineTopicsManager.CurrentState)
                {
                    case OfflineContentManagerState.BeginUpdate:
                        this.contentStates.ChangeTo(ContentState.Updating);
                        break;
                    case OfflineContentManagerState.DownloadIsInProgress:
                        // Seeds the bar from the service's current percent so a reopened screen
                        // does not start at zero.
                        this.DownloadProgress =
                            this.AllTopicsHasBeenLoaded
                                ? 100
                                : this.offlineContentProcessService.CurrentContentLoadedPercent;
                        this.contentStates.ChangeTo(ContentState.Downloading);
                        break;
                }
            }
            else
            {
                if (this.AllTopicsHasBeenLoaded)
                {
                    this.contentStates.ChangeTo(ContentState.WaitWhenAllContentLoaded);
                }
                else
                {
                    this.contentStates.ChangeTo(ContentState.WaitWithNoContentYet);
                }
            }
        }
        else
        {
            this.contentStates.ChangeTo(ContentState.WaitInOfflineMode);
        }

        this.IsInit = true;
    }

    /// <summary>
    /// Wraps SetProgress as Task&lt;Unit&gt; so it fits the Select over the percent stream.
    /// </summary>
    private async Task<Unit> OnOfflineTopicMapChanged(int progress)
    {
        await this.SetProgress(progress);
        return Unit.Default;
    }

    /// <summary>
    /// True only when the topics are not loaded, the device is online, and either the percent is
    /// strictly between 0 and 100 or it is 0 and the manager is in DownloadIsInProgress,
    /// BeginUpdate or Unpack. For example, 45 gives true, 100 gives false, and 0 while the manager
    /// is in WaitInOnline gives false.
    /// </summary>
    private async Task <bool> IsInProgress()
    {
        this.AllTopicsHasBeenLoaded = await this.offlineTopicsManager.IsTopicsHasBeenLoaded();
        
        if (!this.AllTopicsHasBeenLoaded && !InOfflineMode)
        {
            var progress = this.offlineContentProcessService.CurrentContentLoadedPercent;

            return progress is > 0 and < 100 ||
                   progress == 0 && (
                       this.offlineTopicsManager.CurrentState == OfflineContentManagerState.DownloadIsInProgress ||
                       this.offlineTopicsManager.CurrentState == OfflineContentManagerState.BeginUpdate ||
                       this.offlineTopicsManager.CurrentState == OfflineContentManagerState.Unpack);
        }

        return false;
    }

    /// <summary>
    /// A positive percent is shown as is, or as 100 once loaded, so 30 after loading shows 100.
    /// Zero or less resets the bar and sets HasTopics to false.
    /// </summary>
    private async Task SetProgress(int progress)
    {
        if (progress > 0)
        {
            this.DownloadProgress = this.AllTopicsHasBeenLoaded
                ? 100
                : progress;
        }
        else
        {
            this.HasTopics = false;
            this.DownloadProgress = 0;
        }

        // Only keeps the method async; it completes synchronously.
        await Task.CompletedTask;
    }

    private void ExecuteDownloadTopics()
    {
        // Set before the work starts; the Finally below clears it on success or error.
        this.IsBusy = true;

        this.ExecuteDownloadTopicsAsync().ToObservable()
            .ObserveOn(Schedulers.UI)
            .Finally(() => this.IsBusy = false)
            .Subscribe(
                _ =>  { },
                e => ExceptionHandler.Handle(e));
    }

    private async Task ExecuteDownloadTopicsAsync()
    {
        // Loaded status is checked again at tap time, so a pack loaded since the screen opened is
        // not fetched again.
        this.AllTopicsHasBeenLoaded = await this.offlineTopicsManager.IsTopicsHasBeenLoaded();
        TopicsPackMetadata topicsPack = null;

        if (!AllTopicsHasBeenLoaded)
        {
            topicsPack = await this.offlineContentHttpService.GetTopicsPackInfo(Tenant.Current, CancellationToken.None); ;
        }

        // When topics are already loaded, topicsPack stays null and null is what the manager
        // receives.
        this.offlineTopicsManager.DownloadTopics( topicsPack );
    }

    private void ExecuteDeleteTopics()
    {
        this.offlineTopicsManager.DeleteTopics();
    }

    public void Initialize(Params parameters)
    {
        // Only the content type matters here, because Title is built from it and not from this
        // empty title.
        this.MenuItem = new OfflineContentMenuItem(parameters.ContentType, string.Empty);
    }

    public void Initialize(object parameters)
    {
        // Any argument that is not a Params throws InvalidCastException.
        this.Initialize((Params)parameters);
    }

    public class Params
    {
        public OfflineContentType ContentType { get; set; }
    }

    /// <summary>
    /// HasTopics reflects whether the offline map has any entries. With none, LastUpdateTime keeps
    /// its previous value, which is DateTime.MinValue on first use.
    /// </summary>
    private async Task SetLastUpdateTime(List<ObjectLink> offlineTopics)
    {
        this.HasTopics = offlineTopics.Any();

        if (this.HasTopics)
        {
            this.LastUpdateTime = await this.offlineTopicsManager.GetLastUpdateTime();
        }
    }

    /// <summary>
    /// Maps live manager states to screen states; any manager state not listed leaves the screen
    /// state unchanged.
    /// </summary>
    private async Task TopicsLoaderStateChanged(OfflineContentManagerState loaderState)
    {
        switch (loaderState)
        {
            case OfflineContentManagerState.BeginUpdate:
                contentStates.ChangeTo(ContentState.Updating);
                break;
           
            case OfflineContentManagerState.DownloadIsInProgress:
                this.AllTopicsHasBeenLoaded = await this.offlineTopicsManager.IsTopicsHasBeenLoaded();

                if (!this.AllTopicsHasBeenLoaded)
                {
                    var progress = this.offlineContentProcessService.CurrentContentLoadedPercent;

                    // Seeds the bar only while it still reads 0; after that, the percent stream
                    // keeps it current.
                    if (progress > 0 && this.DownloadProgress == 0)
                    {
                        this.DownloadProgress = AllTopicsHasBeenLoaded ? 100 : progress;
                    }

                    this.contentStates.ChangeTo(ContentState.Downloading);
                }
                else
                {
                    // A download after everything is already loaded is shown as an update.
                    this.contentStates.ChangeTo(ContentState.Updating);
                }

                break;

            // All three processing steps share one waiting state on screen.
            case OfflineContentManagerState.Unpack:
            case OfflineContentManagerState.WaitUnpack:
            case OfflineContentManagerState.WaitSaveTmpFile:
                this.contentStates.ChangeTo(ContentState.WaitProcessFinish);
                break;

            case OfflineContentManagerState.WaitInOnline:
                this.AllTopicsHasBeenLoaded = await this.offlineTopicsManager.IsTopicsHasBeenLoaded();

                // When the manager returns to idle online, the map and the update time are reread
                // only if the topics are loaded, so the shown date follows a finished download.
                if (AllTopicsHasBeenLoaded)
                {
                    var offlineTopics = this.topicsService.GetOfflineTopicMap();
                    await this.SetLastUpdateTime(offlineTopics);

                    this.contentStates.ChangeTo(ContentState.WaitWhenAllContentLoaded);
                }
                else
                {
                    this.contentStates.ChangeTo(ContentState.WaitWithNoContentYet);
                }
                break;

            case OfflineContentManagerState.WaitInOffline:
                this.contentStates.ChangeTo(ContentState.WaitInOfflineMode);
                break;
        }
    }
}
