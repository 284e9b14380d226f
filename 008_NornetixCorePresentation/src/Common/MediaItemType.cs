/*
 * Media kind, Image or Video; Image is first and is the default.
 */
namespace Nornetix.Core.Presentation.Common;

public enum MediaItemType
{
    Image,
    Video
}
