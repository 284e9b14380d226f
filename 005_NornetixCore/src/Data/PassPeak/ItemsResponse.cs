using System.Collections.Generic;

namespace Nornetix.Core.Data.PassPeak
{
    /// <summary>
    /// Represents a page of Items.
    /// </summary>
    public class ItemsResponse
    {
        /// <summary>
        /// Revision information on how the PassPeak topic have changed.
        /// </summary>
        public string Revision { get; set; }

        /// <summary>
        /// A page with a list of items.
        /// </summary>
        public IList<Item> Items { get; set; }

        /// <summary>
        /// If this is a partial list, this will contain the next continuation token to request for the next list of items.
        /// </summary>
        public string Next { get; set; }
    }
}
