/*
 * Maps an item type to the first content area whose item type array contains it, and returns null
 * when no entry matches.
 */
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation
{
    public static class ContentAreaExtension
    {
        private static readonly List<System.Tuple<ContentArea, ItemType[]>> _mapping;
        
        public static ContentArea? ToContentArea(this ItemType itemType)
        {
            var item = _mapping.FirstOrDefault(x => x.Item2.Contains(itemType));
            return item?.Item1;
        }
    }
}
