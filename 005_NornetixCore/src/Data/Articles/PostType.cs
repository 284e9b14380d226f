/*
 * Article post kinds with explicit numbers 0 to 2, with Usual as the default.
 */
namespace Nornetix.Core.Data.Articles
{
    public enum PostType
    {
        Usual = 0,
        Evidence = 1,
        Chapter = 2,
    }
}
