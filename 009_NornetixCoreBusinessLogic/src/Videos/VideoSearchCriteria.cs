/*
 * Filter for video lists: a speciality and a sort order.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Videos
{
    public class VideoSearchCriteria
    {
        public string Speciality { get; set; }
        public ContentOrder Order { get; set; }
    }
}
