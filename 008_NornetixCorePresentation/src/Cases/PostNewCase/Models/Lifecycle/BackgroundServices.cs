/*
 * Starts the app's background services by resolving each one from ObjectFactory and discarding the
 * result, so each call matters only for what resolution does. For example, constructing
 * CaseAttachmentsUploadResumeBackgroundService subscribes it to foreground notices.
 */
using Nornetix.CrossCutting;
using Nornetix.Core.Presentation.Common.Network;
using Nornetix.Core.Presentation.Common.Notifications;
using Nornetix.Core.Presentation.Common.OfflineContent;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;

public class BackgroundServices : IBackgroundServices
{
    public void Run()
    {
        ObjectFactory.Instance.Get<IApplicationLifecycle>();
        ObjectFactory.Instance.Get<IBackgroundNotification>();
        ObjectFactory.Instance.Get<CaseAttachmentsUploadResumeBackgroundService>();
        ObjectFactory.Instance.Get<INotificationCenter>();
        ObjectFactory.Instance.Get<IMessageNotificationCenter>();
        ObjectFactory.Instance.Get<IOfflineTopicsManager>();
        ObjectFactory.Instance.Get<IInternetConnectionMonitor>();
    }
}
