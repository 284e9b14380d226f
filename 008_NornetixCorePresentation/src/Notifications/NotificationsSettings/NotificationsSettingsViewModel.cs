/*
 * Screen view model for notification settings. Load fetches source info from the notification
 * service, builds NotificationsSettingsModel from it and announces IsLoaded, while Tree is rebuilt
 * from that model on every read. Three commands each send one channel change to the service
 * (subscribe, enable or disable, or daily sending time) in a background task the command does not
 * wait on, passing errors to ExceptionHandler. OnStart triggers Load only while nothing has been
 * loaded.
 */
using System.Windows.Input;
using Nornetix.Core.BusinessLogic.NotificationSystem.Enums;
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemService.Interface;
using Nornetix.Core.Data.Notifications;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Notifications.NotificationsSettings
{
    public class NotificationsSettingsViewModel : ViewModel, IScreen, ITitleProvider, ITrackable
    {
        /// <summary>
        /// Null until a fetch succeeds. IsLoaded and BuildTree both treat this null as the
        /// not-loaded signal.
        /// </summary>
        private IEnumerable<NotificationSourceInfo> _sourcesInfo;
        private readonly INotificationSystemService _notificationSystemService;
        /// <summary>
        /// Assigned inside Load right after _sourcesInfo. BuildTree reads it only after checking
        /// _sourcesInfo, because it is null before loading.
        /// </summary>
        public NotificationsSettingsModel NotificationsSettingsModel;

        /// <summary>
        /// Every read calls BuildTree and returns a new Tree object. Load raises a change
        /// notification only for IsLoaded, not for Tree.
        /// </summary>
        public Tree Tree => BuildTree();

        public bool IsLoaded => _sourcesInfo is not null;

        public IAsyncOperation Load { get; }

        public ICommand SubsribeUserToChannel { get; set; }

        public ICommand ChangeSubscribeState { get; set; }

        public ICommand UpdateStudyplanDailyTime { get; set; }
        
        public Screen GetScreenInfo() => new()
        {
            Name = "Notifications Settings"
        };

        public string Title { get; } = "Notifications Settings";

        public NotificationsSettingsViewModel(INotificationSystemService notificationSystemService)
        {
            _notificationSystemService = notificationSystemService;

            // With keepTargetAlive false, MvvmLight holds the handler through a weak reference, so
            // the command does not keep this view model alive. The same applies to the two
            // commands below.
            SubsribeUserToChannel = new GalaSoft.MvvmLight.Command.RelayCommand<NotificationChannelInfo>(
                ExecuteSubsribeUserToChannel,
                keepTargetAlive: false);
            ChangeSubscribeState = new GalaSoft.MvvmLight.Command.RelayCommand<NotificationChannelInfo>(
                ExecuteChangeSubscribeState,
                keepTargetAlive: false);
            UpdateStudyplanDailyTime = new GalaSoft.MvvmLight.Command.RelayCommand<NotificationChannelInfo>(
                ExecuteUpdateStudyplanDailyTime,
                keepTargetAlive: false);

            // The token is used only for the fetch. If the fetch throws, the assignments below are
            // skipped, so _sourcesInfo keeps its previous value and IsLoaded is not raised.
            Load = new AsyncOperation(async ct =>
            {
                _sourcesInfo = await _notificationSystemService.GetNotificationSourcesInfoAsync(ct);
                NotificationsSettingsModel = new NotificationsSettingsModel(_sourcesInfo);

                // Raised after the model is set, so a handler that reacts to IsLoaded by reading
                // Tree finds the model ready.
                OnPropertyChanged(nameof(IsLoaded));
            });
        }

        private void ExecuteUpdateStudyplanDailyTime(NotificationChannelInfo obj)
        {
            // Fire-and-forget: the returned task is not awaited, so the command returns at once; a
            // failed request is shown to the user.
            Task.Factory.StartNew(async () =>
            {
                // Only the first entry of NotificationAutoSendingTimes is sent, so the list must
                // not be empty.
                var updateRequest = new UpdateStudyplanDailyTimeRequest()
                {
                    NotificationChannelId = obj.NotificationChannelId,
                    SendingTime = obj.NotificationAutoSendingTimes.First()
                };

                try
                {
                    // CancellationToken.None means the request cannot be cancelled once started,
                    // even if the screen is left.
                    await _notificationSystemService.UpdateStudyplanDailyTime(updateRequest, CancellationToken.None);
                }
                catch (Exception e)
                {
                    ExceptionHandler.Handle(e);
                }
            });
        }

        private void ExecuteChangeSubscribeState(NotificationChannelInfo obj)
        {
            // The request is built inside the task, so it reads obj.Enabled when the task runs
            // rather than when the command fires.
            Task.Factory.StartNew(async () =>
            {
                var request = new ChangeSubscribeStateRequest()
                {
                    NotificationsChannelId = obj.NotificationChannelId,
                    Enabled = obj.Enabled
                };

                try
                {
                    await _notificationSystemService.ChangeSubscribeStateAsync(request, CancellationToken.None);
                }
                catch (Exception e)
                {
                    ExceptionHandler.Handle(e);
                }
            });
        }

        private void ExecuteSubsribeUserToChannel(NotificationChannelInfo obj)
        {
            // Only the channel id is sent; unlike ChangeSubscribeState, no enabled flag is
            // included.
            Task.Factory.StartNew(async () =>
            {
                var request = new SubscribeToChannelRequest()
                {
                    NotificationsChannelId = obj.NotificationChannelId
                };

                try
                {
                    await _notificationSystemService.SubsribeUserToChannelAsync(request, CancellationToken.None);
                }
                catch (Exception e)
                {
                    ExceptionHandler.Handle(e);
                }
            });
        }

        /// <summary>
        /// Builds a two-level tree with one node per source from the model's Items and one child
        /// per channel of that source, all expanded. Before loading it returns an empty Tree.
        /// </summary>
        private Tree BuildTree()
        {
            if (_sourcesInfo == null)
            {
                return new Tree();
            }

            var sourceRoot = new Tree();

            foreach (var rootItem in NotificationsSettingsModel.Items)
            {
                var sourceNode = new Node()
                {
                    Data = rootItem,
                    NodeType = rootItem.NodeType,
                    Expanded = true
                };

                // The cast holds for items added by the model's constructor, which adds only
                // NotificationSourceItem, an IRootTreeNode.
                foreach (var item in ((IRootTreeNode)rootItem).Items)
                {
                    var channelNode = new Node()
                    {
                        Data = item,
                        Expanded = true,
                        NodeType = item.NodeType
                    };
                    sourceNode.Children.AddNode(channelNode);
                }

                sourceRoot.Children.AddNode(sourceNode);
            }

            return sourceRoot;
        }

        /// <summary>
        /// Loads only when the screen starts without data. Once loaded, later starts reuse the
        /// stored sources and do not refresh them.
        /// </summary>
        protected override void OnStart()
        {
            if (!IsLoaded)
                Load.ExecuteIfNotRunning();
        }
    }
}
