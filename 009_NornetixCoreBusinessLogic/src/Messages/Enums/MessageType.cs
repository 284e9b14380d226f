/*
 * Enumerates message views, with Inbox as the default 0.
 */
namespace Nornetix.Core.BusinessLogic.Messages.Enums
{
    public enum MessageType
    {
        Inbox,
        Sent,
        Deleted,
        Compose
    }

}
