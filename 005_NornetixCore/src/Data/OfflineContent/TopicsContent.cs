/*
 * Pairs topic pack metadata with a data size; the JsonProperty names keep the JSON keys fixed if
 * the properties are renamed.
 */
using Newtonsoft.Json;

namespace Nornetix.Core.Data.OfflineContent
{
    public class TopicsContent
    {
        [JsonProperty("Metadata")]
        public TopicsPackMetadata Metadata { get; set; }

        [JsonProperty("DataSize")]
        public long DataSize { get; set; }
    }
}
