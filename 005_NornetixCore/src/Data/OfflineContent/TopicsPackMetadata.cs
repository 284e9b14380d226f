/*
 * Summarizes a topic pack: remote and cached topic counts, the pack file's name and size, metadata
 * for each topic file, and a string-to-long map of resource files.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Nornetix.Core.Data.OfflineContent
{
    public class TopicsPackMetadata
    {
        public int RemoteTopicsCount { get; set; }
        public List<TopicFileMetadata> FilesInfo { get; set; }
        public int AllCachedTopicsCount { get; set; }
        public string PackFileName { get; set; }
        public long PackFileSize { get; set; }
        public Dictionary<string, long> ResourcesFilesInfo { get; set; }
    }
}
