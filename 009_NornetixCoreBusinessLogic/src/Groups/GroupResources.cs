/*
 * Holds a group's resource categories, a list of resource items and study plans keyed by string.
 * Items can be read in the fixed order from GroupResourceItemIdentifier.GetAll, optionally limited
 * to a supported set. An ActiveTest entry can be inserted just before the Testmaster item and
 * removed again.
 */
using Nornetix.Core.Data.StudyPlans;
using System;
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class GroupResources
    {
        /// <summary>
        /// Items exposes this same list, so anything added through Items is seen by the methods
        /// below.
        /// </summary>
        private readonly List<GroupResourceItem> _items = new List<GroupResourceItem>();

        public IList<GroupResourceCategory> Categories { get; set; }
        
        public IList<GroupResourceItem> Items => _items;

        public IDictionary<string, UserStudyPlanInfo> StudyPlans { get; } = new Dictionary<string, UserStudyPlanInfo>();

        public IEnumerable<GroupResourceItem> GetOrderedItems(HashSet<string> supported)
        {
            // For each id in GetAll order, takes the first item with that id, so later duplicates
            // and ids outside GetAll are dropped. The query is lazy and reads _items only when
            // enumerated.
            var all = GroupResourceItemIdentifier.GetAll().Select(id => _items.FirstOrDefault(x => x.Id == id)).Where(resource => resource != null);
            // A null set means no filter, while an empty set filters out every item.
            if (supported != null)
            {
                all = all.Where(x => supported.Contains(x.Id));
            }

            return all;
        }
        
        public bool InsertActiveTest()
        {
            var index = _items.FindIndex(x => x.Id == Groups.GroupResourceItemIdentifier.Testmaster);
            if (index >= 0)
            {
                var testMasterItem = _items[index];
                var item = new GroupResourceItem
                {
                    CategoryId = testMasterItem.CategoryId,
                    Id = Groups.GroupResourceItemIdentifier.ActiveTest,
                    Name = Localizer.Localize("Active_Test")
                };
                
                // Inserting at Testmaster's index puts ActiveTest just before it, in the same
                // category. A second call adds another ActiveTest.
                _items.Insert(index, item);
                return true;
            }

            // Returns false and changes nothing when no Testmaster item exists.
            return false;
        }

        public bool RemoveActiveTest()
        {
            // Removes every ActiveTest item and reports whether at least one was present.
            return _items.RemoveAll(x => x.Id == Groups.GroupResourceItemIdentifier.ActiveTest) > 0;
        }
    }
}
