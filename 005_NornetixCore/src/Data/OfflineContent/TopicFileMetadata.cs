/*
 * Describes one cached topic file: its id, size, row version, title and format, and the metadata
 * of the images it refers to.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Topics;

namespace Nornetix.Core.Data.OfflineContent
{
    public class TopicFileMetadata
    {
        public int Id { get; set; }
        public int Size { get; set; }
        public List<ImageMetaData> ImagesInfo { get; set; }
        public string RowVersion { get; set; }
        public string Title { get; set; }
        public TopicFormat Format { get; set; }
    }
}
