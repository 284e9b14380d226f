/*
 * A record holding a new message's recipient id, subject, body and attachments-expected flag; as a
 * record, it compares by value.
 */
using Newtonsoft.Json;

namespace Nornetix.Core.Data.Messages;

public record NewMessage
{
    public int ToUserID { get; set; }

    public string Subject { get; set; }

    public string Body { get; set; }

    public bool AttachmentsExpected { get; set; }

}
