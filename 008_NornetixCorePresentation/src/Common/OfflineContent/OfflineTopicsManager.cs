/*
 * Runs the download, unpack, update and delete steps of an offline topics pack as a small state
 * machine. Public calls and download-manager events set CurrentState through ChangeTo. Each new
 * value that differs from the old one is pushed on a subject, and its subscription runs
 * CurrentStateChanged, which starts downloads or updates or begins unpacking. Connectivity and
 * foreground/background events move the machine between waiting, download and unpack states, and
 * unpacking waits while the app is in the background. Load and update flags and pack info are kept
 * in a repository file under the local cache directory, and every resume decision reads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.OfflineContent;
using Nornetix.Core.BusinessLogic.OfflineContent.OfflineContentHttpService;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.OfflineContent;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Common.OfflineContent.Models;
using Microsoft.Maui.Networking;
using Newtonsoft.Json;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Common.OfflineContent
{
    public class OfflineTopicsManager : IOfflineTopicsManager, IStatesPattern<OfflineContentManagerState>
    {
        private const string DeleteConfirmation = "Do you want to delete offline topics?";
        private readonly IOfflineContentProcessService offlineContentProcessService;
        private readonly IOfflineContentDownloadManager offlineContentDownloadManager;
        private readonly ITopicsService topics;
        /// <summary>
        /// Stays null when App.LocalCacheDirectory is empty at construction. Of the methods here,
        /// only DeleteTopicsAsync checks for null before using it.
        /// </summary>
        private readonly IOfflineContentRepository offlineTopicsRepository;
        private readonly IApplicationLifecycle applicationState;
        private readonly IAlertPresenter alerts;
        /// <summary>
        /// Resolved from the object factory when the instance is created, not passed in through the
        /// constructor.
        /// </summary>
        private readonly ILogger logger = CrossCutting.ObjectFactory.Instance.Get<ILogger>();
        private readonly BaseOfflineContentDirectories offlineContentDirectories;

        public OfflineTopicsManager(ITopicsService topics,
            IOfflineContentDownloadManager offlineContentDownloadManager,
            IAlertPresenter alerts,
            IOfflineContentProcessService offlineContentProcessService,
            BaseOfflineContentDirectories offlineContentDirectories,
            IApplicationLifecycle applicationState = null)
        {
            this.topics = topics;
            this.alerts = alerts;
            this.offlineContentDownloadManager = offlineContentDownloadManager;
            this.offlineContentDirectories = offlineContentDirectories;
            this.offlineContentProcessService = offlineContentProcessService;
            this.applicationState = CrossCutting.ObjectFactoryExtensions.SelfOrResolve(applicationState);

            if (!string.IsNullOrEmpty(App.LocalCacheDirectory))
            {
                // Opens the repository at localtopics.db inside the local cache directory. That
                // file holds the flags and pack info that later calls read to decide whether to
                // resume a load or an update.
                offlineTopicsRepository = new OfflineTopicsRepository(Path.Combine(App.LocalCacheDirectory, @"localtopics.db"));
            }

            // Each state value published by the CurrentState setter starts CurrentStateChanged.
            // The returned task is not awaited, so the work for one state can still be running
            // when the next state arrives.
            StateChanged
                .Select(CurrentStateChanged)
                .Subscribe();

            // Download-manager progress reaches this class only through this subscription, which
            // turns it into manager states in OnDownloadManagerStateChanged.
            offlineContentDownloadManager.StateChanged.Subscribe(OnDownloadManagerStateChanged);
            // The lambda takes the manager as me, so the handler calls into the instance through
            // that parameter instead of capturing this.
            Connectivity.ConnectivityChanged += CrossCutting.Weak.EventHandler<OfflineTopicsManager, ConnectivityChangedEventArgs>(this, async (me, obj, args) => await me.OnConnectivityChanged(obj, args));
            // Foreground/background changes go through ApplicationStateChanged, which resumes
            // waiting or deferred work.
            this.applicationState.Changed
                .Select(ApplicationStateChanged)
                .Subscribe();
        }

        /// <summary>
        /// Maps each download-manager state to a manager state. An Unpack signal becomes Unpack
        /// only in the foreground; in the background it becomes WaitUnpack, which
        /// ApplicationStateChanged later turns into Unpack. States not listed in the switch leave
        /// CurrentState unchanged.
        /// </summary>
        private void OnDownloadManagerStateChanged(DownloadState state)
        {
            switch (state)
            {
                case DownloadState.Starting:
                    DownloadIsInProgress();
                    break;
                case DownloadState.Unpack:
                    if(applicationState.CurrentState == IApplicationLifecycle.State.Foreground)
                    {
                        UnpackContent();
                    }
                    else
                    {
                        WaitUnpackContent();
                    }
                    break;
                case DownloadState.Completed:
                    WaitingFor();
                    break;
                case DownloadState.SaveTmpFile:
                    WaitSaveTmpFile();
                    break;
            }
        }

        /// <summary>
        /// State values are pushed synchronously from the CurrentState setter. CurrentStateChanged
        /// therefore begins on the thread that set the state and runs until its first await.
        /// </summary>
        private readonly Subject<Models.OfflineContentManagerState> state = new Subject<OfflineContentManagerState>();
        public IObservable<OfflineContentManagerState> StateChanged => state;

        private Models.OfflineContentManagerState currentState;
        public Models.OfflineContentManagerState CurrentState
        {
            get { return currentState; }
            set
            {
                // Setting the state it already holds publishes nothing. Repeating ChangeTo with
                // the same value does not restart a download, update or unpack.
                if (currentState != value)
                {
                    currentState = value;
                    state.OnNext(currentState);
                }
            }
        }

        public void ChangeTo(OfflineContentManagerState state)
        {
            CurrentState = state;
        }

        public void DownloadIsInProgress()
        {
            ChangeTo(OfflineContentManagerState.DownloadIsInProgress);
        }

        public void BeginContentLoading()
        {
            ChangeTo(OfflineContentManagerState.BeginDownload);
        }

        public void UnpackContent()
        {
            ChangeTo(OfflineContentManagerState.Unpack);
        }

        public void WaitSaveTmpFile()
        {
            ChangeTo(OfflineContentManagerState.WaitSaveTmpFile);
        }
        
        public void WaitUnpackContent()
        {
            ChangeTo(OfflineContentManagerState.WaitUnpack);
        }

        /// <summary>
        /// Picks the idle state from the current network access: WaitInOnline when there is
        /// Internet access, and WaitInOffline for any other value.
        /// </summary>
        public void WaitingFor()
        {
            if(Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                ChangeTo(OfflineContentManagerState.WaitInOnline);
            }
            else
            {
                ChangeTo(OfflineContentManagerState.WaitInOffline);
            }
        }

        public void BeginContentUpdating()
        {
            ChangeTo(OfflineContentManagerState.BeginUpdate);
        }

        public void BeginContentDeleting()
        {
            ChangeTo(OfflineContentManagerState.ContentWillDelete);
        }

        /// <summary>
        /// Unpack and WaitUnpack are left alone in both branches, so losing or regaining the
        /// network does not interrupt or restart an unpack that is running or pending.
        /// </summary>
        private async Task OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess != NetworkAccess.Internet)
            {
                if (CurrentState != OfflineContentManagerState.Unpack &&
                    CurrentState != OfflineContentManagerState.WaitUnpack)
                {
                    WaitingFor();
                }
            }
            else
            {
                if (CurrentState != OfflineContentManagerState.Unpack &&
                    CurrentState != OfflineContentManagerState.WaitUnpack)
                {
                    // When the network comes back and the load flag is still set, the manager goes
                    // to DownloadIsInProgress; otherwise it falls back to a waiting state.
                    if (await
                        offlineTopicsRepository.IsFlagActive(
                            OfflineTopicsRepository.TopicsShouldBeLoadedFlag))
                    {
                        DownloadIsInProgress();
                    }
                    else
                    {
                        WaitingFor();
                    }
                }
            }
        }

        public void DeleteTopics()
        {
            // The delete runs only after the user confirms, through ConfirmAndExecute.
            ConfirmAndExecute(DeleteConfirmation,
                async () => await DeleteTopicsAsync());
        }

        /// <summary>
        /// Starts the repository count query, and the callback runs once that query completes. If
        /// every topic has already been loaded, the call becomes an update with no prompt.
        /// Otherwise the user is asked to confirm a full download of the given pack.
        /// </summary>
        public void DownloadTopics(TopicsPackMetadata info)
        {
            offlineTopicsRepository.GetItemsCount().ToObservable().Subscribe(
                async (result) =>
                {
                    if (await offlineTopicsRepository.IsFlagActive(OfflineTopicsRepository.AllTopicsHasBeenLoadedFlag))
                    {
                        await UpdateTopicsAsync();
                    }
                    else
                    {
                        // The size is in bytes and divided by 1024 twice to show megabytes. For
                        // example, 5,242,880 bytes is shown as 5mb.
                        ConfirmAndExecute($"Do you want to download offline topics? It will take {info.PackFileSize / 1024 / 1024}mb disk space.",
                            async () => await DownloadTopicsAsync(info.PackFileName, info.PackFileSize.ToString()));
                    }
                },
                e =>
                {
                    ExceptionHandler.Handle(e);
                });
        }

        public void CancelCurrentOperation()
        {
            // Cancellation only goes to the download manager. CurrentState is not changed here.
            offlineContentDownloadManager.CancelDownloading();
        }

        public void Stop()
        {
            CancelCurrentOperation();
        }

        public async Task ResumeUpdatingOrLoadingIfNeed()
        {
            await UpdateOrDownload();
        }

        /// <summary>
        /// Acts only in the foreground. The load flag takes priority over the update flag, and with
        /// neither flag set the manager goes back to waiting. The state checks keep the manager
        /// from re-entering BeginDownload or BeginUpdate while it is already there. Exceptions are
        /// only logged.
        /// </summary>
        public async Task UpdateOrDownload()
        {
            try
            {
                if (applicationState.CurrentState == IApplicationLifecycle.State.Foreground)
                {
                    if (await offlineTopicsRepository.IsFlagActive(OfflineTopicsRepository.TopicsShouldBeLoadedFlag))
                    {
                        if (CurrentState != OfflineContentManagerState.BeginDownload)
                        {
                            BeginContentLoading();
                        }
                    }
                    else if (await offlineTopicsRepository.IsFlagActive(OfflineTopicsRepository.TopicsShouldBeUpdatedFlag))
                    {
                        if (CurrentState != OfflineContentManagerState.BeginUpdate)
                        {
                            BeginContentUpdating();
                        }
                    }
                    else
                    {
                        WaitingFor();
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
            }
        }

        public async Task<DateTime> GetLastUpdateTime()
        {
            return await offlineTopicsRepository.GetLastUpdateTime();
        }

        public async Task<bool> IsTopicsHasBeenLoaded()
        {
            return await offlineTopicsRepository.IsFlagActive(OfflineTopicsRepository.AllTopicsHasBeenLoadedFlag);
        }

        /// <summary>
        /// Returns null when the repository has no row for the id. Otherwise it deserializes the
        /// stored JSON into an OfflineTopicEntity and copies only its Format, together with the
        /// requested id.
        /// </summary>
        public async Task<IOfflineTopicsManager.OfflineTopic> FindById(string id)
        {
            var topic = await offlineTopicsRepository.FindItem(id);
            if (topic == null)
            {
                return null;
            }
            var serializedData = JsonConvert.DeserializeObject<IOfflineContentProcessService.OfflineTopicEntity>(topic.SerializedData);
            
            return new IOfflineTopicsManager.OfflineTopic
            {
                Id = id,
                Format = serializedData.Format
            };
        }

        /// <summary>
        /// The user's answer is handled on App.Schedulers.UI. The action runs only when the
        /// returned answer equals "Yes"; any other answer does nothing. Errors from the prompt go
        /// to ExceptionHandler.
        /// </summary>
        private void ConfirmAndExecute(string confirmationText,
            Func<Task> action,
            string agreeButton = "Yes",
            string disagreeButton = "No")
        {
            alerts.ConfirmAsync(confirmationText, agreeButton, disagreeButton)
                .ToObservable()
                .ObserveOn(App.Schedulers.UI)
                .Subscribe(
                    async result =>
                    {
                        if ("Yes".Equals(result))
                        {
                            await action.Invoke();
                        }
                    },
                    e =>
                    {
                        ExceptionHandler.Handle(e);
                    });
        }

        /// <summary>
        /// Reads applicationState.CurrentState rather than the passed value. The code only acts in
        /// the foreground, with an authenticated session that has a site.
        /// </summary>
        private async Task<Unit> ApplicationStateChanged(IApplicationLifecycle.State currentApplicationState)
        {
            if (applicationState.CurrentState == IApplicationLifecycle.State.Foreground)
            {
                if (App.Session.IsAuthenticated && App.Session.Site != null)
                {
                    switch (CurrentState)
                    {
                        case OfflineContentManagerState.WaitInOnline:
                        case OfflineContentManagerState.WaitInOffline:
                            // If a downloaded pack file is still on disk, the app resumes by
                            // unpacking it instead of downloading again.
                            if (File.Exists(offlineContentDownloadManager.TopicsPackTmpFilePath))
                            {
                                UnpackContent();
                            }
                            else
                            {
                                // The update flag is checked only when the load flag is off.
                                // Either flag moves the manager to DownloadIsInProgress.
                                var load = await offlineTopicsRepository.IsFlagActive(OfflineTopicsRepository.TopicsShouldBeLoadedFlag);
                                if (!load)
                                {
                                    load = await offlineTopicsRepository.IsFlagActive(OfflineTopicsRepository.TopicsShouldBeUpdatedFlag);
                                }
                                if (load)
                                {
                                    DownloadIsInProgress();
                                }
                            }
                            break;
                        case OfflineContentManagerState.WaitUnpack:
                            // Runs the unpack that OnDownloadManagerStateChanged deferred because
                            // the app was in the background.
                            UnpackContent();
                            break;
                    }
                }
            }
            return Unit.Default;
        }

        private async Task<Unit> CurrentStateChanged(OfflineContentManagerState loaderState)
        {
            try
            {
                switch (loaderState)
                {
                    case OfflineContentManagerState.BeginUpdate:
                        var loadedTopics = await offlineContentProcessService.GetLoadedTopics();
                        // Each loaded topic's Value is Base64-decoded, its byte order is reversed,
                        // and the first eight bytes are read as an Int64. On a little-endian
                        // platform this reads the decoded bytes most-significant first; for
                        // example, seven zero bytes followed by 0x01 give 1. The update starts
                        // from the largest id found. An empty list makes Max throw, and the catch
                        // below logs that.
                        var maxOfflineId = loadedTopics.Select(t => BitConverter.ToInt64(Convert.FromBase64String(t.Value).Reverse().ToArray(), 0)).Max();

                        await offlineContentDownloadManager.UpdateTopicsAsync(Tenant.Current, maxOfflineId);
                        break;
                    case OfflineContentManagerState.BeginDownload:
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            // Creates the storage folders before the download, so the pack has a
                            // place to be unpacked.
                            PrepareDirectories();

                            // Uses the pack file name stored by DownloadTopicsAsync, not a value
                            // passed with the state.
                            var packInfo = await offlineTopicsRepository.GetCurrentPackInfo();
                            await offlineContentDownloadManager.DownloadTopicsAsync(Tenant.Current, packInfo.FileName);
                        }
                        else
                        {
                            // With no Internet access the download is not attempted; the manager
                            // goes to WaitInOffline. OnConnectivityChanged or
                            // ApplicationStateChanged can then resume it.
                            WaitingFor();
                        }
                        break;
                    case OfflineContentManagerState.Unpack:
                        // Checked again here because the app may have gone to the background
                        // between the state change and this handler.
                        if( applicationState.CurrentState == IApplicationLifecycle.State.Foreground)
                        {
                            UnpackTopcis();
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                ErrorWatcher.LogMessage("TopicsLoaderStateChanged: Exception: " + e.Message);
                ErrorWatcher.TrackError(e);
            }
            return Unit.Default;
        }

        private void UnpackTopcis()
        {
            // The unpack is started on a separate task that nobody awaits. Errors inside it are
            // logged, so they do not reach the caller.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    TopicsContent topicsContent;
                    using (var readStream = new FileStream(offlineContentDownloadManager.TopicsPackTmpFilePath, FileMode.Open, FileAccess.Read))
                    using (var reader = new StreamReader(readStream))
                    {
                        // The same stream is passed first to PrepareTopicsHtmlResponse and then to
                        // ProcessContent, so the second call reads from wherever the first one
                        // left the stream.
                        topicsContent = offlineContentDownloadManager.PrepareTopicsHtmlResponse(reader.BaseStream);
                        await offlineContentProcessService.ProcessContent(topicsContent, reader.BaseStream);
                    }

                    // After processing, the repository holds the topics that were actually stored.
                    // Their ids decide which map entries are kept.
                    var dbList = await offlineTopicsRepository.GetItems();
                    var loadedTopicsIds = dbList.Select(t => t.Id);

                    var topicMap = (await topics.GetTopicMap());
                    foreach (var specialty in topicMap.Specialities)
                    {
                        foreach (var secionEntry in specialty.Sections)
                        {
                            foreach (var chapterEntry in secionEntry.Chapters)
                            {
                                // Collects the remote topics whose id has no stored row. ToList
                                // makes the collection finish before any item is removed, so the
                                // chapter's Topics list is not changed while it is being
                                // enumerated. For example, with topics A, B and C and stored ids A
                                // and C, only B is removed.
                                var deleteTopicList = chapterEntry.Topics
                                    .Where(remoteTopic => loadedTopicsIds.All(offlineTopicId => offlineTopicId != remoteTopic.Id)).ToList();
                                if (deleteTopicList.Any())
                                {
                                    foreach (var remoteTopic in deleteTopicList)
                                    {
                                        chapterEntry.Topics.Remove(remoteTopic);
                                    }
                                }
                            }
                        }
                    }
                    
                    // The pruned specialities become the full offline topic map.
                    var newMap = new TopicMap(topicMap.Specialities);
                    topics.SetOfflineTopicFullMap(newMap);

                    // Once unpacking succeeds, the pack info is removed. The flags then record a
                    // finished load with no load or update pending, so UpdateOrDownload and
                    // ApplicationStateChanged find nothing to resume.
                    await offlineTopicsRepository.RemovePackInfo();
                    await offlineTopicsRepository.SetFlag(OfflineTopicsRepository.AllTopicsHasBeenLoadedFlag, true);
                    await offlineTopicsRepository.SetFlag(OfflineTopicsRepository.TopicsShouldBeLoadedFlag, false);
                    await offlineTopicsRepository.SetFlag(OfflineTopicsRepository.TopicsShouldBeUpdatedFlag, false);
                    offlineContentProcessService.CurrentContentLoadedPercent = 0;

                    // Clean temp file
                    File.Delete(offlineContentDownloadManager.TopicsPackTmpFilePath);
                    
                    // date of current load for user
                    await topics.TrackOfflineTopicsLoad(1, CancellationToken.None);

                    // waiting for content
                    WaitingFor();
                }
                catch (Exception e)
                {
                    logger.Error(e.Message);
                    ErrorWatcher.LogMessage("UnpackTopics: Exception: " + e.Message);
                }
            });
        }

        /// <summary>
        /// Cancels any running download first. When the storage directory does not exist, nothing
        /// else happens and the state stays as it is.
        /// </summary>
        private async Task DeleteTopicsAsync()
        {
            Stop();

            if (Directory.Exists(offlineContentDirectories.TopicsStorageDirectory))
            {
                // ContentWillDelete is published before any files are removed, so subscribers see
                // the delete starting.
                BeginContentDeleting();

                Directory.Delete(offlineContentDirectories.TopicsStorageDirectory, true);

                if (offlineTopicsRepository != null)
                {
                    await offlineTopicsRepository.RemovePackInfo();
                    // Clears the stored topics and pack info and turns off all three flags.
                    // Nothing is then left for UpdateOrDownload to resume.
                    await offlineTopicsRepository.RemoveAllTopics();
                    await offlineTopicsRepository.SetFlag(OfflineTopicsRepository.TopicsShouldBeLoadedFlag, false);
                    await offlineTopicsRepository.SetFlag(OfflineTopicsRepository.AllTopicsHasBeenLoadedFlag, false);
                    await offlineTopicsRepository.SetFlag(OfflineTopicsRepository.TopicsShouldBeUpdatedFlag, false);
                }

                // Clears the in-memory topic maps held by the topics and process services, so no
                // lookups point at deleted files.
                topics.ClearOfflineTopicMap(null);
                topics.ClearOfflineTopicFullMap(null);
                offlineContentProcessService.ChangeOfflineTopicsMapValueTo(null);
                offlineContentProcessService.CurrentContentLoadedPercent = 0;
                WaitingFor();
            }
        }

        /// <summary>
        /// The flag is set before the state changes, so UpdateOrDownload and
        /// ApplicationStateChanged can resume the update if it is interrupted.
        /// </summary>
        private async Task UpdateTopicsAsync()
        {
            await offlineTopicsRepository.SetFlag(OfflineTopicsRepository.TopicsShouldBeUpdatedFlag, true);
            BeginContentUpdating();
        }

        /// <summary>
        /// Pack info is saved only when a name is given. Otherwise the BeginDownload handler uses
        /// whatever pack info the repository already has.
        /// </summary>
        private async Task DownloadTopicsAsync(string packFileName = null, string packFileSize = null)
        {
            if (!string.IsNullOrEmpty(packFileName))
            {
                var pack = new IOfflineContentRepository.PackInfoEntity
                {
                    FileSize = packFileSize,
                    FileName = packFileName
                };
                await offlineTopicsRepository.SetCurrentPackInfo(pack);
            }
            // The load flag is set before BeginDownload, so a lost connection or a return to the
            // foreground can resume the download from the stored flag.
            await offlineTopicsRepository.SetFlag(OfflineTopicsRepository.TopicsShouldBeLoadedFlag, true);
            BeginContentLoading();
        }

        private void PrepareDirectories()
        {
            try
            {
                // The resources directory is checked only when the storage directory is created in
                // this call. Each directory created here is passed to DisableOnlineCacheFor.
                if (!Directory.Exists(offlineContentDirectories.TopicsStorageDirectory))
                {
                    Directory.CreateDirectory(offlineContentDirectories.TopicsStorageDirectory);
                    offlineContentDirectories.DisableOnlineCacheFor(offlineContentDirectories.TopicsStorageDirectory);
                    if (!Directory.Exists(offlineContentDirectories.ResourcesDirectory))
                    {
                        Directory.CreateDirectory(offlineContentDirectories.ResourcesDirectory);
                        offlineContentDirectories.DisableOnlineCacheFor(offlineContentDirectories.ResourcesDirectory);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only logged. The download in CurrentStateChanged still goes ahead
                // after this call.
                logger.Error("OfflineTopicsService:PrepareDirectories Error:" + e.Message);
            }
        }
    }
}
