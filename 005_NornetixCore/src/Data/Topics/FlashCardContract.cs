/*
 * Maps a JSON flash card record, with snake_case keys, onto plain properties through
 * Newtonsoft.Json attributes. It holds the card id, its bullet and type, the topic text fields, a
 * link and the question. The class has no logic of its own.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Data.Topics
{
    /// <summary>
    /// Each use of this type raises a compiler warning.
    /// </summary>
    [Obsolete]
    public class FlashCardContract
    {
        /// <summary>
        /// With these settings a null list is left out of the JSON. An empty list is still written,
        /// so readers must handle both null and empty.
        /// </summary>
        [JsonProperty("checked_bullets_id", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public List<string> CheckedBulletsIdList
        {
            get;
            set;
        }
        /// <summary>
        /// When the key is missing, this list stays null after deserialization, just like the
        /// checked list.
        /// </summary>
        [JsonProperty("unchecked_bullets_id", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public List<string> UnCheckedBulletsIdsList
        {
            get;
            set;
        }
        /// <summary>
        /// Zero is still written here, because defaults are not ignored for this property.
        /// </summary>
        [JsonProperty("id")]
        public Int32 FlashCardId
        {
            get;
            set;
        }
        /// <summary>
        /// A value that does not parse as a GUID makes deserialization fail.
        /// </summary>
        [JsonProperty("bullet_id")]
        public Guid TopicBulletId
        {
            get;
            set;
        }
        /// <summary>
        /// The JSON key "type" feeds ComplexityId, so the key must stay the same if the property is
        /// renamed.
        /// </summary>
        [JsonProperty("type")]
        public Int32 ComplexityId
        {
            get;
            set;
        }
        [JsonProperty("name")]
        public String FlashCardSourceName
        {
            get;
            set;
        }
        [JsonProperty("subspecialty")]
        public String TopicSubspecialty
        {
            get;
            set;
        }
        [JsonProperty("field_string")]
        public String TopicField
        {
            get;
            set;
        }
        /// <summary>
        /// The chapter text comes from the "main_module_parent" key, not from a key named for
        /// chapters.
        /// </summary>
        [JsonProperty("main_module_parent")]
        public String TopicChapter
        {
            get;
            set;
        }
        [JsonProperty("topic_name")]
        public String TopicTitle
        {
            get;
            set;
        }
        [JsonProperty("section_name")]
        public String TopicBulletSectionTitle
        {
            get;
            set;
        }
        [JsonProperty("sub_section_name")]
        public String TopicBulletSectionB1Title
        {
            get;
            set;
        }
        [JsonProperty("bullet_url")]
        public String ContentUrl
        {
            get;
            set;
        }
        [JsonProperty("question")]
        public String Question
        {
            get;
            set;
        }
    }
}
