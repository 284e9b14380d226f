/*
 * Carries one notification: its channel and type ids, header, label, text, creation time, a state
 * byte, a Guid, and a payload dictionary keyed by string whose values are untyped objects.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Nornetix.Core.Data.Notifications
{
    public class NotificationInfo
    {
        public short NotificationChannelId { get; set; }
        public byte NotificationTypeId { get; set; }
        public string NotificationHeader { get; set; }
        public Dictionary<string, object> NotificationPayloadContent { get; set; }
        public DateTime CreatedAt { get; set; }
        public string NotificationLabel { get; set; }
        public string NotificationTextMessage { get; set; }
        public byte NotificationState { get; set; }
        public Guid NotificationGuid { get; set; }
    }
}
