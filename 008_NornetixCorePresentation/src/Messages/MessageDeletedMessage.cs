namespace Nornetix.Core.Presentation.Messages
{
    /// <summary>
    /// Message carrying the id of a deleted message.
    /// </summary>
    public class MessageDeletedMessage
    {
        public int MessageId { get; set; }
    }
}
