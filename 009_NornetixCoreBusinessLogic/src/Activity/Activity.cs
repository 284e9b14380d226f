/*
 * Data shapes for the activity feed. ActivityFilter narrows a feed request by speciality, item
 * types and post types. ActivityItem describes one feed entry with a target link, date, user and
 * message, plus one optional slot for each kind of content it may carry.
 */
using System;
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Data.Videos;

namespace Nornetix.Core.BusinessLogic.Activity
{
    public class ActivityFilter
    {
        public String Speciality { get; set; }

        public ItemType[] Include { get; set; }

        public PostType[] Posts { get; set; }
    }

    public class ActivityItem
    {
        /// <summary>
        /// Built from the date's ticks and the user id, so ticks 100 and user 42 give "100.42".
        /// With no user, the part after the dot is empty, and two items from one user at the same
        /// tick share an id.
        /// </summary>
        public string Id => $"{Date.Ticks}.{User?.Id}";
        public ContentLink Target { get; set; }
        public DateTime Date { get; set; }
        public UserBrief User { get; set; }

        public string Message { get; set; }

        public Comment Comment { get; set; }
        public Question Question { get; set; }
        public Topic Topic { get; set; }
        public CaseBrief Case { get; set; }
        public VideoBrief Video { get; set; }
        public Evidence.PostItem Evidence { get; set; }
        public PodcastListItem Podcast { get; set; }
    }
}
