/*
 * External link kinds, where a website is 0 and a video is 1.
 */
namespace Nornetix.Core.Data
{
    public enum ExternalLinkType
    {
        Website,
        Video
    }
}
