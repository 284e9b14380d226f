/*
 * Carries an incoming web link, its referrer and whether it launched the app.
 */
using System;

namespace Nornetix.Core.Presentation.AppLinks
{
    public class WebLink
    {
        public Uri Url { get; set; }
        public Uri ReferrerUrl { get; set; }
        public bool AppLaunch { get; set; }
    }
}
