/*
 * Pairs the raw bytes of an offline HTML resources pack with its metadata: a content total and
 * maps from int or string keys to long values.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Data.OfflineContent
{
    public class HtmlResourcesPack
    {
        public HtmlResourcesPackMetadata Metadata { get; set; }
        public byte[] Data { get; set; }
    }

    public class HtmlResourcesPackMetadata
    {
        public int TotalContents { get; set; }
        public Dictionary<int, long> Contents { get; set; }
        public Dictionary<int, long> Chunks { get; set; }
        public Dictionary<string, long> FilesInfo { get; set; }
    }
}
