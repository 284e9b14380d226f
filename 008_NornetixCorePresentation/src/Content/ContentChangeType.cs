/*
 * Kinds of content change: a full update, an increment or a decrement.
 */
namespace Nornetix.Core.Presentation.Content
{
    public enum ContentChangeType
    {
        Update,
        Increment,
        Decrement
    }
}
