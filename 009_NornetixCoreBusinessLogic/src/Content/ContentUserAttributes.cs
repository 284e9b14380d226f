/*
 * Attribute values returned by GetAttibutes; every property is nullable, so an absent value stays
 * null.
 */
namespace Nornetix.Core.BusinessLogic.Content
{
    public class ContentUserAttributes
    {
        public int? Progress { get; set; }
        public bool? IsTagged { get; set; }
        public bool? IsTossed { get; set; }
        public int? Rating { get; set; }
    }
}
