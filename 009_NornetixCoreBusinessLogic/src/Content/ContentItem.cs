/*
 * One content entry in a list: its ContentId, a visible id, a title, parent and speciality links,
 * an optional SelfProgress and a thumbnail.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Content
{
    public class ContentItem
    {
        public ContentId ContentId { get; set; }
        public string VisibleId { get; set; }
        public string ContentTitle { get; set; }
        public ObjectLink Parent { get; set; }
        public ObjectLink Speciality { get; set; }
        public int? SelfProgress { get; set; }
        public string Thumbnail { get; set; }
    }
}
