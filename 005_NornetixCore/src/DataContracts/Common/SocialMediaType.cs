/*
 * Social networks numbered 0 to 5 in declaration order, with Facebook first.
 */
namespace Nornetix.Core.DataContracts.Common;

public enum SocialMediaType
{
    Facebook = 0,
    Twitter,
    Youtube,
    Instagram,
    LinkedIn,
    Tiktok
}
