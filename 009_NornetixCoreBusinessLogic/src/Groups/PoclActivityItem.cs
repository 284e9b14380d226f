/*
 * Base for activity entries. Each subclass fixes its ActivityType through the protected
 * constructor, and all share the date, CME points and two bool flags.
 */
using System;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public abstract class PoclActivityItem
    {
        /// <summary>
        /// Protected, so only subclasses can create instances, and each must name its activity
        /// type.
        /// </summary>
        protected PoclActivityItem(CmePoclActivityEnum activityType)
        {
            ActivityType = activityType;
        }

        public DateTime Date { get; set; }

        public CmePoclActivityEnum ActivityType { get; private set; }

        public decimal CmePoints { get; set; }

        public bool IsExpanded { get; set; }

        public bool IsTopLineNotVisible { get; set; }
    }
}
