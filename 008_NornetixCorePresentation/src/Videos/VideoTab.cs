/*
 * Video tabs: none, polls or comments; None is the default value.
 */
namespace Nornetix.Core.Presentation.Videos
{
    public enum VideoTab
    {
        None,
        Polls,
        Comments
    }
}
