/*
 * Mutable holder whose GetAttrs returns an ImpressionAttrs snapshot of its properties. The
 * snapshot is rebuilt only when some property differs from the cached one, so unchanged values
 * return the same instance.
 */
namespace Nornetix.Core.Presentation.Impressions
{
    public class ImpressionAttrsContainer
    {
        private ImpressionAttrs attrs;

        public string ItemId { get; set; }
        public string ItemType { get; set; }
        public string Location { get; set; }
        public string ContentId { get; set; }

        public ImpressionAttrs GetAttrs()
        {
            if (Dirty())
            {
                attrs = new ImpressionAttrs
                {
                    ItemId = ItemId,
                    ItemType = ItemType,
                    Location = Location,
                    ContentId = ContentId
                };
            }
            // Returns null for an invalid snapshot. When every property is null nothing is ever
            // built, because Dirty compares null to null and reports no change.
            return attrs?.Valid() == true ? attrs : null;
        }

        private bool Dirty()
        {
            return attrs?.ItemId != ItemId ||
                   attrs?.ItemType != ItemType ||
                   attrs?.Location != Location ||
                   attrs?.ContentId != ContentId;
        }
    }
}
