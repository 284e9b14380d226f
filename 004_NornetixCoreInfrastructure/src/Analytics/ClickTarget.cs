/*
 * Names the analytics click targets, each with its wire name in Description.
 */
using System.ComponentModel;

namespace Nornetix.Core.Infrastructure.Analytics
{
    public enum ClickTarget
    {
        [Description("sponsor_click")]
        SponsorClick = 0
    }
}
