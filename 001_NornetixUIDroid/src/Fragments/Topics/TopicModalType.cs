/*
 * Lists eight topic modal kinds, relying on default enum numbering.
 */
namespace Nornetix.UI.Droid.Fragments.Topics
{
    public enum TopicModalType
    {
        Images,
        Questions,
        Comments,
        Evidence,
        Cases,
        Techniques,
        Media,
        Cards,
    }
}
