/*
 * States of offline content: unknown, downloading, updating, and four waiting states; Unknown is
 * the default value.
 */
namespace Nornetix.Core.Presentation.OfflineContent
{
    public enum ContentState
    {
        Unknown,
        Downloading,
        Updating,
        WaitWhenAllContentLoaded,
        WaitInOfflineMode,
        WaitWithNoContentYet,
        WaitProcessFinish
    }
}
