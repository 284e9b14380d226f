using System.Linq;
using Nornetix.Core.BusinessLogic.Messages.Enums;
using Nornetix.Core.BusinessLogic.Messages.Service.Interface;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Messages
{
    public class MessagesSubmenuViewModel : ViewModel, IScreen, ITrackable, ITitleProvider
    {
        public IAsyncOperation Load { get; }

        /// <summary>
        /// -1 means the count has not been loaded; once a load succeeds IsLoaded stays true.
        /// </summary>
        public bool IsLoaded => UnreadCount != -1;
        public int UnreadCount { get; private set; }

        public MessagesSubmenuItem[] Items { get; } = new MessagesSubmenuItem[]
        {
            new MessagesSubmenuItem(MessageType.Inbox, "Inbox"),
            new MessagesSubmenuItem(MessageType.Sent, "Sent"),
            new MessagesSubmenuItem(MessageType.Deleted, "Deleted")
        };

        private readonly INavigationService _navigation;
        private readonly IMessagingSystemService _messagingSystemService;

        public MessagesSubmenuViewModel(INavigationService navigation, IMessagingSystemService messagingSystemService)
        {
            this._messagingSystemService = messagingSystemService;
            _navigation = navigation;
            UnreadCount = -1;

            Load = new AsyncOperation(async ct =>
            {
                UnreadCount = await _messagingSystemService.GetUnreadMessagesCountAsync(ct);

                // IsLoaded is computed from UnreadCount, so its change has to be raised by hand.
                OnPropertyChanged(nameof(IsLoaded));
            });
        }

        public string Title => Localizer.Localize("Messages");

        public Screen GetScreenInfo()
        {
            return new Screen { Name = Infrastructure.Resources.Analytics.MessagesSubmenu };
        }

        public void ShowMessages(MessageType messageType)
        {
            // First throws if the type is not one of the three Items entries.
            _navigation.ShowMessages(messageType, Items.First(i => i.MessageType == messageType).Title);
        }

        public void ComposeMessage()
        {
            // Empty Params means no preselected recipient.
            _navigation.Push<MessageEditorViewModel>(new MessageEditorViewModel.Params());
        }

        protected override void OnStart()
        {
            // The count is fetched only once; later starts do not refresh it.
            if (!IsLoaded)
                Load.ExecuteIfNotRunning();
        }
    }
}
