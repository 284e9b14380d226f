/*
 * Tabs a topic view can show; None comes first and is the default value.
 */
namespace Nornetix.Core.Presentation.Topics
{
    public enum TopicTab
    {
        None,
        PrimaryImages,
        EmbeddedImages,
        Questions,
        Cases,
        Videos,
        Evidence,
        Techniques,
        Comments,
        Cards,
        TopicCards,
        About
    }
}
