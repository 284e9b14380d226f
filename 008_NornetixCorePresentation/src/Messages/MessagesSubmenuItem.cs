using Nornetix.Core.BusinessLogic.Messages.Enums;

namespace Nornetix.Core.Presentation.Messages
{
    public class MessagesSubmenuItem
    {
        /// <summary>
        /// The unread count defaults to 0 when not given.
        /// </summary>
        public MessagesSubmenuItem(MessageType messageType, string title, int undreadCount = 0)
        {
            MessageType = messageType;
            Title = title;
            UnreadCount = undreadCount;
        }

        public MessageType MessageType { get; }
        public string Title { get; }
        public int UnreadCount { get; set; }
    }
}
