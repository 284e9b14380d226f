/*
 * Reads the lowercase JSON keys contents and chunks into int-to-long maps, the same shapes
 * HtmlResourcesPackMetadata uses.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Nornetix.Core.Data.OfflineContent
{
    public class MetadataInfo
    {
        [JsonProperty("contents")]
        public Dictionary<int, long> Contents { get; set; }

        [JsonProperty("chunks")]
        public Dictionary<int, long> Chunks { get; set; }
    }
}
