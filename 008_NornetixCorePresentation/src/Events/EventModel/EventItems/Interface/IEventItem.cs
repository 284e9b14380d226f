/*
 * An event item that forms a tree: it holds settable child items, a flag for sub-items, and its
 * section type.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Events.EventModel.EventItems.Interface
{
    public interface IEventItem
    {
        IList<IEventItem> Items { get; set; }
        bool HasSubItems { get; }
        EventSections EventSectionType { get; set; }
    }
}
