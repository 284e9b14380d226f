/*
 * Fixed integer codes 0 to 2 for three kinds of video play.
 */
namespace Nornetix.Core.Infrastructure.Analytics;

public enum VideoPlayTypeEnum
{
    PlayClick = 0,                               
    SessionPlay = 1,                               
    ThirtySecondsPlay = 2,                             
}
