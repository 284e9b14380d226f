/*
 * Lists the analytics dimensions. Members with a Description use that text as their parameter
 * name. DimensionExtensions.GetParameterName builds a name for all the others.
 */
using System;
using System.ComponentModel;

namespace Nornetix.Core.Infrastructure.Analytics
{
    public enum Dimension
    {
        [Obsolete("Use Site instead")]
        Specialization = 1,
        UserId = 2,
        UserName = 3,
        Topic = 4,
        Question = 5,
        ItemId = 6,
        ItemType = 7,
        Site = 8,
        [Description("url")]
        Url = 9,
        [Description("referrer")]
        Referrer = 10,
        [Description("target_location_type")]
        TargetLocationType = 11,
        [Description("target_type")]
        TargetType = 12,
        [Description("target_id")]
        TargetId = 13
    }
}
