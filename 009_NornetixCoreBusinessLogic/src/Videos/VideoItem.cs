/*
 * Carries the full details of one video as returned by VideoService.GetVideo: text, author,
 * playable content, speciality and topic links, category, comment count and attached polls.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Data.Videos;

namespace Nornetix.Core.BusinessLogic.Videos
{
    public class VideoItem
    {
        public string Id { get; set; }
        public string ContentId { get; set; }
        public string Title { get; set; }        
        public string Body { get; set; }
        /// <summary>
        /// Nullable, so a missing creation time stays null.
        /// </summary>
        public DateTime? CreatedOn { get; set; }
        public UserBrief Author { get; set; }
        public VideoContent Content { get; set; }
        public ObjectLink Speciality { get; set; }
        public ObjectLink Topic { get; set; }
        public string Category { get; set; }
        public int CommentsCount { get; set; }                        
        public IList<PollPreview> LinkedPolls { get; set; }
    }
}
